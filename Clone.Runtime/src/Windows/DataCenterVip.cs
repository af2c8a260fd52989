/*
 * Decodes the hall config's "vip" object into a VipGoldGiveConfig and keeps it until a different
 * object appears in the session. Every read of Config calls Refresh, which compares the current
 * object by reference with the one last parsed, re-parses only when they differ and then raises
 * onGet. Reset drops both the cache and that reference so the next read parses again. When no
 * "vip" object exists, Config creates and caches an empty config.
 */
using System;
using Clone.Core.App.GoldGive;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Cached decode of the hall config "vip" object's goldGiveData / exp / control / privilege:
    /// control.singleMinLimit/singleMaxLimit/taxFactor/originTaxFactor/minJQ, exp[],
    /// goldGiveData[].level/exp/goldGiveDayMax.
    /// </summary>
    public static class DataCenterVip
    {
        private static VipGoldGiveConfig sConf;
        /// <summary>
        /// Kept only for identity comparison, so an edit made in place to the same JObject is not
        /// noticed.
        /// </summary>
        private static JObject sParsedFrom;

        /// <summary>
        /// Re-parses once per distinct hall config "vip" object; identity detects a new one.
        /// </summary>
        public static VipGoldGiveConfig Config
        {
            get
            {
                Refresh();
                // Null here means nothing was parsed yet; the empty config stays cached until a
                // vip object is parsed or Reset runs.
                return sConf ?? (sConf = new VipGoldGiveConfig());
            }
        }

        public static bool CheckData()
        {
            return Config.CheckData();
        }

        private static void Refresh()
        {
            JObject data = CloneApp.Session?.HallConfigs?["vip"] as JObject;
            if (data == null || data == sParsedFrom)
            {
                return;
            }
            sParsedFrom = data;
            sConf = Parse(data);
            // Fires only after a new object was parsed, not on every Config read.
            onGet?.Invoke();
        }

        public static void Reset()
        {
            // Clearing sParsedFrom makes even the same vip object parse again on the next read.
            sConf = null;
            sParsedFrom = null;
        }

        public static event Action onGet;

        /// <summary>
        /// Decodes the hall vip package; goldGiveData goes through
        /// <see cref="VipGoldGiveConfig.NormalizeGiveData"/>.
        /// </summary>
        public static VipGoldGiveConfig Parse(JObject data)
        {
            // Missing sections keep the new config's own defaults; missing or null numbers inside
            // a section become 0 through GetValueOrDefault.
            VipGoldGiveConfig cfg = new VipGoldGiveConfig();
            if (data["exp"] is JArray exp)
            {
                cfg.expTable = new long[exp.Count];
                for (int i = 0; i < exp.Count; i++)
                {
                    // A null entry becomes 0, so the table keeps the array's length: [0,null,300]
                    // gives 0,0,300.
                    cfg.expTable[i] = ((long?)exp[i]).GetValueOrDefault();
                }
            }
            var rows = new System.Collections.Generic.List<GoldGiveLevelRow>();
            if (data["goldGiveData"] is JArray rowsJ)
            {
                foreach (JToken r in rowsJ)
                {
                    rows.Add(new GoldGiveLevelRow
                    {
                        level = ((int?)r["level"]).GetValueOrDefault(),
                        exp = ((long?)r["exp"]).GetValueOrDefault(),
                        goldGiveDayMax = ((long?)r["goldGiveDayMax"]).GetValueOrDefault()
                    });
                }
            }
            // Normalization runs even when goldGiveData is missing, with an empty row list.
            cfg.goldGiveData = VipGoldGiveConfig.NormalizeGiveData(rows);
            if (data["control"] is JObject control)
            {
                cfg.control.singleMinLimit = ((long?)control["singleMinLimit"]).GetValueOrDefault();
                cfg.control.originTaxFactor = ((double?)control["originTaxFactor"]).GetValueOrDefault();
                cfg.control.taxFactor = ((double?)control["taxFactor"]).GetValueOrDefault();
                cfg.control.minJQ = ((long?)control["minJQ"]).GetValueOrDefault();
                cfg.control.singleMaxLimit = ((long?)control["singleMaxLimit"]).GetValueOrDefault();
            }
            if (data["privilege"] is JObject privilege) // keys are level strings
            {
                foreach (JProperty p in privilege.Properties())
                {
                    // Keys that are not integers are skipped; "3" with goldGiveDayMax 500 stores
                    // 500 at level 3, and an entry without goldGiveDayMax stores 0.
                    if (int.TryParse(p.Name, out int level))
                    {
                        cfg.privilegeDayMax[level] = ((long?)p.Value?["goldGiveDayMax"]).GetValueOrDefault();
                    }
                }
            }
            return cfg;
        }
    }
}
