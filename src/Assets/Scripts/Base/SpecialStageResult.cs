/*
 * Loads challenge results from the challenge_result asset into a static dictionary keyed by
 * challenge_id, which Get builds lazily through Init. SpecialStage.Result looks up entries here by
 * its own challenge id. Each result holds an availability time, two image URLs and a list of
 * rewards. Every reward builds its validator once while loading and later creates a reward object
 * by reflection from a fixed argument array.
 */
using Mercury;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialStageResult {
    private static Dictionary<string, SpecialStageResult> s_results;

    /// <summary>
    /// True only once Init has run to the end, so a throw during loading leads to a retry on the
    /// next Get.
    /// </summary>
    private static bool s_isInitialized;

    public static SpecialStageResult Get(string id) {
        if (!s_isInitialized) {
            Init();
        }

        SpecialStageResult result = null;
        s_results.TryGetValue(id, out result);
        return result;
    }

    public static void Init() {
        TextAsset textData = Mercury.Util.ResourceManager.Load<TextAsset>("challenge_result");
        JSONObject jsonData = new JSONObject(textData.text);

        s_results = new Dictionary<string, SpecialStageResult>();
        for (int i = 0; i < jsonData.Count; i++) {
            SpecialStageResult result = new SpecialStageResult(jsonData[i]);
            // A repeated challenge_id makes Dictionary.Add throw and stops the load.
            s_results.Add(result.Id, result);
        }

        s_isInitialized = true;
    }

    private readonly string m_id;
    private readonly double m_availableAfter;
    private readonly string m_imgUrlID;
    private readonly string m_imgUrlEN;
    private readonly SpecialReward[] m_rewards;

    private SpecialStageResult(JSONObject data) {
        m_id = data["challenge_id"].str;
        m_availableAfter = data["available_after"].n;
        m_imgUrlID = data["img_url_id"].str;
        m_imgUrlEN = data["img_url_en"].str;
        JSONObject jRewards = data["rewards"];
        m_rewards = new SpecialReward[jRewards.Count];
        for (int i = 0; i < jRewards.Count; i++) {
            m_rewards[i] = new SpecialReward(jRewards[i]);
        }
    }

    public string Id {
        get { return m_id; }
    }

    /// <summary>
    /// Open from available_after onward, with that exact moment included.
    /// </summary>
    public bool IsAvailable {
        get {
            double current = Mercury.Util.TimeUtil.CurrentUnix;
            return (m_availableAfter <= current);
        }
    }

    public string ImgUrlID {
        get { return m_imgUrlID; }
    }

    public string ImgUrlEN {
        get { return m_imgUrlEN; }
    }

    public SpecialReward[] Rewards {
        get { return m_rewards; }
    }

    public class SpecialReward {
        private readonly string m_id;
        private readonly string m_name;
        private readonly string m_desc;
        private readonly string m_icon;
        private readonly int m_amount;
        private readonly Type m_type;
        private readonly object[] m_param;
        private readonly Type m_validatorType;
        private readonly object[] m_validatorParam;

        internal SpecialReward(JSONObject data) {
            m_id = data["reward_id"].str;
            m_name = data["name"].str;
            m_desc = data["desc"].str;
            m_icon = data["icon"].str;
            m_amount = (int)data["amount"].i;
            // Must name a loadable type, because it is passed to Activator.CreateInstance below,
            // which throws on a null type.
            m_validatorType = Type.GetType(data["validator"].str);
            JSONObject validatorParam = data["validator_param"];
            m_validatorParam = new object[validatorParam.Count];
            for (int i = 0; i < validatorParam.Count; i++) {
                // Parse JSON value.
                ExtractJsonValue(validatorParam[i], out m_validatorParam[i]);
            }

            m_type = Type.GetType(data["type"].str);
            JSONObject addParams = data["add_param"];
            // Constructor arguments for the reward type, laid out as id, name, desc, icon sprite,
            // amount, then each add_param value, then the validator instance last. For example,
            // two add_param values give length 8, with slots 5 and 6 holding them and slot 7 the
            // validator.
            m_param = new object[addParams.Count + 6];
            m_param[0] = m_id;
            m_param[1] = m_name;
            m_param[2] = m_desc;
            // The icon sprite is loaded here, once, during construction.
            m_param[3] = this.Icon;
            m_param[4] = m_amount;
            for (int i = 5; i < m_param.Length - 1; i++) {
                ExtractJsonValue(addParams[i - 5], out m_param[i]);
            }
            m_param[m_param.Length - 1] = Activator.CreateInstance(m_validatorType, m_validatorParam);
        }

        public string Id {
            get { return m_id; }
        }

        public string Name {
            get { return m_name; }
        }

        public string Description {
            get { return m_desc; }
        }

        public Sprite Icon {
            get { return Mercury.Util.ResourceManager.Load<Sprite>(this.m_icon); }
        }

        public int Amount {
            get { return m_amount; }
        }

        private void ExtractJsonValue(JSONObject json, out object variable) {
            switch (json.type) {
                case JSONObject.Type.STRING:
                    variable = json.str;
                    break;
                case JSONObject.Type.BOOL:
                    variable = json.b;
                    break;
                case JSONObject.Type.NUMBER:
                    variable = json.n;
                    break;
                default:
                    variable = null;
                    break;
            }
        }

        /// <summary>
        /// Creates a new reward on each call from the same argument array, so every reward object
        /// shares the one validator instance and icon; returns null if the type is not an IReward.
        /// </summary>
        public IReward GetRewardObject() {
            return Activator.CreateInstance(m_type, m_param) as IReward;
        }
    }
}
