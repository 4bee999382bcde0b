using System;
using System.Collections.Generic;
using UnityEngine;

namespace CustomScoreBoard
{
    public class MockScoreBoardPlayerModel : IPlayerModel
    {
        private readonly string m_id;
        private readonly int m_score;
        private readonly string m_name;
        private readonly string m_photo;

        public MockScoreBoardPlayerModel(string id, int score, string name, string photo)
        {
            m_id = id;
            m_score = score;
            m_name = name;
            m_photo = photo;
        }

        public string ID { get { return m_id; } }
        public string PlayerName { get { return m_name; } }
        public int Score { get { return m_score; } }
        public string PhotoURL { get { return m_photo; } }
        public Sprite PlayerPicture { get { return Resources.Load<Sprite>("DummyPlayer/Image/" + m_photo); } }
    }

    // Mock players for a stage's scoreboard, their scores spread between the stage's goals.
    public class MockScoreBoardBuilder : IScoreBoardBuilder
    {
        private static readonly string[] s_names = { "Sisca", "Dayat", "Ira", "Shafiq", "Tini", "Sita", "Solar", "Budi", "Rina", "Agus", "Dewi", "Joko" };

        private List<GameObject> m_items;

        public void PrepareForNewConstruct()
        {
            m_items = new List<GameObject>();
        }

        public void ConstructScoreBoardData(IStage stage, GameObject prefab, Action<List<GameObject>> onConstructComplete)
        {
            for (int i = 0; i < s_names.Length; i++)
            {
                int score = (int)(stage.Star1 + (stage.Star3 - stage.Star1) * i / (s_names.Length - 1));
                MockScoreBoardPlayerModel model = new MockScoreBoardPlayerModel("mock_" + i, score, s_names[i], "photo_chara0" + (i % 10));
                GameObject item = GameObject.Instantiate(prefab);
                item.GetSafeInterface<IScoreBoardItem>().SetData(model);
                m_items.Add(item);
            }

            if (onConstructComplete != null)
            {
                onConstructComplete(m_items);
            }
        }
    }
}
