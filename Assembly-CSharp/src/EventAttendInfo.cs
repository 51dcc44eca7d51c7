/*
 * Plain data row for an event, filled from JSON. It carries display text, an NPC Id, the Id of a
 * following entry, item displays, and step cards that each hold their own reward list. The lists
 * start empty, not null, when a row is created.
 */
using System;
using System.Collections.Generic;

using fastJSON;

using Dalsanex.Net.Constants;

/// <summary>
/// 이벤트 - 출석 정보
/// </summary>
public class EventAttendInfo : GameInfo
{
    public class ADDisplay
    {
        public string ItemType;
        public string ItemId;
    }

    public class Card
    {
        public int Step;

        public class Reward
        {
            public int      Daily;
            public string   Type;
            public string   SubType;
            public string   Id;
            public string   DisplayName;
            public string   Quality;
            public int      Amount;
        }

        public List<Reward> Rewards = new List<Reward>();
    }

    public string   Title;
    public string   Desc;
    public string   NPCId;
    public string   NextAttendId;

    public List<ADDisplay> 	ADDisplays = new List<ADDisplay>();
    public List<Card> 		Cards = new List<Card>();
}
