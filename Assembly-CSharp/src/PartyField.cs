/*
 * Party field entries, each a list of numbered steps tied to a map. A step reports its map's
 * equipment drop ids and raises the map's top grade and top quality with the step's own drop
 * settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartyFieldInfo : GameInfo
{
    public string Name;
    public string Desc;
    public string Status;
    public List<int> Weekly;
    public List<PartyFieldInfo.FieldStep> Steps;
    public class FieldStep
    {
        public class FieldEntryItem
        {
            public string Id;
            public int Amount;
        }

        public int Step;
        public string MapId;
        public int RecommendLevel;
        public FieldEntryItem EntryItem;

        public List<M_FieldItemInfo> MonsterDropMaterials = new List<M_FieldItemInfo>();
        public List<M_GradeInfo> MonsterDropEquipGrades = new List<M_GradeInfo>();
        public List<M_QualityInfo> MonsterDropEquipQualitys = new List<M_QualityInfo>();

        /// <summary>
        /// Takes the drop id list and starting topGrade/topQuality from MapData for MapId, then
        /// raises each to the maximum over the step's entries. For example, map grade 3 with step
        /// grades 2 and 5 gives 5. The returned ids come only from the map.
        /// </summary>
        public List<string> GetDropEquipItems(out int topGrade, out Dalsanex.Net.Constants.ItemQualitys topQuality)
        {
            topGrade = 0;
            topQuality = (Dalsanex.Net.Constants.ItemQualitys)0;

            var currentMap = MapData.GetData(MapId);

            var equipmentIds = currentMap.GetDropEquipItems(out topGrade, out topQuality);

            if (MonsterDropEquipGrades.Count > 0)
            {
                foreach (var g in MonsterDropEquipGrades)
                    topGrade = UnityEngine.Mathf.Max(topGrade, g.Grade);
            }

            if (MonsterDropEquipQualitys.Count > 0)
            {
                foreach (var q in MonsterDropEquipQualitys)
                {
                    var quality = q.Quality.ParseEnum<Dalsanex.Net.Constants.ItemQualitys>();
                    // Qualities are compared by their byte values, so the enum's numeric order
                    // decides which quality counts as higher.
                    topQuality = (Dalsanex.Net.Constants.ItemQualitys)(byte)UnityEngine.Mathf.Max((byte)topQuality, (byte)quality);
                }
            }

            return equipmentIds;
        }
    }

    public FieldStep GetStep(int step)
    {
        // List.Find returns the first step with that number, or null if there is none.
        return this.Steps.Find(s => s.Step == step);
    }
}
public class PartyFieldData : GameData_EX<PartyFieldData, PartyFieldInfo>
{
}
