/*
 * Loads in-app purchase items from the "iap" text resource, parsed as a JSON list. Each item is
 * kept both in an array in file order and in a dictionary keyed by pid. Get and GetAll run Init
 * lazily, and the private constructor leaves Init as the only place items are made.
 */
using System.Collections.Generic;
using Mercury.Util;
using UnityEngine;

public class IapItem
{
	// =============================================
	// Static

	private static Dictionary<string, IapItem> s_iaps;
	/// <summary>
	/// Holds the same items as s_iaps, indexed by their position in the JSON list.
	/// </summary>
	private static IapItem[] s_iapList;
	private static bool s_isInitialized = false;

	// =============================================
	// Private

	private readonly string m_pid;
	private readonly string m_name;
	private readonly float m_usdPrice;
	private readonly int m_amount;

	// =============================================
	// Public

	private IapItem(JSONObject data)
	{
		m_pid = data["pid"].str;
		m_name = data["name"].str;
		m_usdPrice = data["usd_price"].f;
		m_amount = (int)data["amount"].i;	
	}
	
	public static IapItem Get(string id)
	{	
		if (!s_isInitialized) 
		{
			Init();
		}
		
		IapItem ret = null;
		s_iaps.TryGetValue(id, out ret);
		return ret;
	}
	
	public static IapItem[] GetAll()
	{
		if (!s_isInitialized)
		{
			Init();
		}
		return s_iapList;
	}

	public static void Init()
	{
		TextAsset textAsset = ResourceManager.Load<TextAsset>("iap");
		JSONObject json = new JSONObject(textAsset.text);
		s_iaps = new Dictionary<string, IapItem>();
		// Sized to the entry count so that slot i matches json[i]. A repeated pid makes Add throw
		// after the earlier slots are filled, leaving the flag false.
		s_iapList = new IapItem[json.Count];
		for(int i=0; i<json.Count; i++)
		{
			IapItem iap = new IapItem(json[i]);
			s_iapList[i] = iap;
			s_iaps.Add(iap.Pid, iap);
		}
		s_isInitialized = true;
	}
	
	public string Pid { get { return m_pid; } }
	public string Name { get { return m_name; } }
	public float UsdPrice { get { return m_usdPrice; } }
	public int Amount { get { return m_amount; } }
}
