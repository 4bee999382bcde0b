// Stands in for Anti-Cheat Toolkit (CodeStage): an int kept XOR-masked in memory, and prefs kept masked in UnityEngine.PlayerPrefs.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        readonly int key, hidden;

        ObscuredInt(int value)
        {
            key = System.Random.Shared.Next();
            hidden = value ^ key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.hidden ^ value.key; }

        public override string ToString() { return ((int)this).ToString(); }
    }

    public static class ObscuredPrefs
    {
        static readonly byte[] mask = Encoding.UTF8.GetBytes("e806f6");

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { Write(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static double GetDouble(string key, double defaultValue = 0)
        {
            double value;
            return double.TryParse(Read(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetDouble(string key, double value) { Write(key, value.ToString("R", CultureInfo.InvariantCulture)); }

        static string Read(string key)
        {
            string stored = PlayerPrefs.GetString(Mask(key), "");
            return stored.Length == 0 ? null : Encoding.UTF8.GetString(Xor(Convert.FromBase64String(stored)));
        }

        static void Write(string key, string value) { PlayerPrefs.SetString(Mask(key), Mask(value)); }

        static string Mask(string text) { return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text))); }

        static byte[] Xor(byte[] data)
        {
            for (int i = 0; i < data.Length; i++) data[i] ^= mask[i % mask.Length];
            return data;
        }
    }
}
