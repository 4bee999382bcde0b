/*
 * Loads cross-promotion entries from the "crosspromo" text resource, parsed as JSON, into a static
 * dictionary keyed by id. Get and GetAll run Init lazily on first use. Init may also be called
 * directly, and it then replaces the dictionary with a fresh parse.
 */
using System.Collections.Generic;
using Mercury.Util;
using UnityEngine;

public class CrossPromotion
{
	// =============================================
	// Static

	private static Dictionary<string, CrossPromotion> s_crossPromotions;
	/// <summary>
	/// Set only at the end of Init, so if parsing fails partway this stays false and the next Get
	/// or GetAll runs Init again.
	/// </summary>
	private static bool s_isInitialized = false;

	// =============================================
	// Private

	private readonly string m_id;
	private readonly string m_name;
	private readonly int m_amount;
	private readonly string m_desc;
	private readonly string m_icon;
	private readonly string m_imgUrl;
	private readonly string m_installUrl;
	private readonly string m_androidBundle;
	private readonly string m_fbId;

	// =============================================
	// Public

	public CrossPromotion(JSONObject data)
	{
		m_id = data["id"].str;
		m_name = data["name"].str;
		m_desc = data["desc"].str;
		m_icon = data["icon"].str;
		m_amount = (int)data["amount"].i;
		m_imgUrl = data["img_url"].str;
		m_installUrl = data["install_url"].str;

		m_androidBundle = data["android_bundle"].str;
		m_fbId = data["fb_id"].str;
	}

	public static CrossPromotion Get(string id)
	{	
		if (!s_isInitialized) 
		{
			Init();
		}
		
		CrossPromotion ret = null;
		// TryGetValue leaves ret null for an unknown id, so callers get null rather than an
		// exception.
		s_crossPromotions.TryGetValue(id, out ret);
		return ret;
	}
	
	public static Dictionary<string, CrossPromotion> GetAll()
	{
		if (!s_isInitialized)
		{
			Init();
		}
		// Returns the live dictionary, not a copy, so changes a caller makes are seen by later Get
		// calls.
		return s_crossPromotions;
	}

	public static void Init()
	{
		s_crossPromotions = new Dictionary<string, CrossPromotion>();
		TextAsset textAsset = ResourceManager.Load<TextAsset>("crosspromo");
		JSONObject json = new JSONObject(textAsset.text);
		for(int i=0; i<json.Count; i++)
		{
			CrossPromotion crossPromotion = new CrossPromotion(json[i]);
			// Dictionary.Add throws on a repeated id, which stops Init before the flag is set.
			s_crossPromotions.Add(crossPromotion.Id, crossPromotion);
		}
		s_isInitialized = true;
	}

	public string Id { get { return m_id; } }
	public string Name { get { return m_name; } }
	public int Amount { get { return m_amount; } }
	public string Description { get { return m_desc; } }
	/// <summary>
	/// Loads the sprite through ResourceManager on every access, using the stored icon string as
	/// the resource path.
	/// </summary>
	public Sprite Icon { get { return ResourceManager.Load<Sprite>(m_icon); } }
	public string ImgUrl { get { return m_imgUrl; } }
	public string InstallUrl { get { return m_installUrl; } }
	public string AndroidBundle { get { return m_androidBundle; } }
	public string FBId { get { return m_fbId; } }
}
