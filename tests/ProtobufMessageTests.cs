/*
 * Checks the generated protobuf messages against a BelvoRia instance: each message's own Serialize
 * must write the same bytes as BelvoRia.Serialize, and bytes read under a base type must come back
 * as the subclass. It also checks that instance Deserialize merges into set fields while the
 * static one builds a new message, and that MergeFrom copies only some fields. Attack builds a
 * ZSP_BASIC_ATTACK with two targets, the repeated-field case for several tests.
 */
using System.IO;
using Dalsanex.Net.Protobuf;
using Xunit;

public class ProtobufMessageTests
{
	/// <summary>
	/// Serializes through a fresh BelvoRia into memory and returns the bytes, the reference each
	/// message's own Serialize is compared with.
	/// </summary>
	static byte[] WithModel(object message)
	{
		var ms = new MemoryStream();
		new BelvoRia().Serialize(ms, message);
		return ms.ToArray();
	}

	static ZSP_BASIC_ATTACK Attack()
	{
		var msg = new ZSP_BASIC_ATTACK { ActorObjectId = 3, TargetObjectId = 9, ReturnCode = 0, SkillId = "sk1", SkillLevel = 1 };
		msg.AddTarget(new PB_TARGET_RESULT { ObjectId = 9, IsTarget = true, EffectIndex = 2, ExtJson = "{}" });
		// The second target leaves every field but ObjectId at its default.
		msg.AddTarget(new PB_TARGET_RESULT { ObjectId = 10 });
		return msg;
	}

	[Fact]
	public void SerializeAndPrecompiledModelWriteTheSameBytes()
	{
		var move = new PB_PLAYER_MOVE { USN = "u1", LocalX = 1, LocalZ = 2, TargetX = 5, TargetZ = 7, MoveTime = 0.5f };
		Assert.Equal(move.Serialize(), WithModel(move));
		Assert.Equal(Attack().Serialize(), WithModel(Attack()));
		var team = new ZSP_CAST_TEAM_SKILL { TeamSkillId = "t1", ReturnCode = 4 };
		team.Casters.Add(1);
		team.Casters.Add(2);
		Assert.Equal(team.Serialize(), WithModel(team));

		// Read with the base type ZP_BASIC_ATTACK, the bytes must give a ZSP_BASIC_ATTACK, or the
		// cast throws.
		var back = (ZSP_BASIC_ATTACK)new BelvoRia().Deserialize(new MemoryStream(Attack().Serialize()), null, typeof(ZP_BASIC_ATTACK));
		Assert.Equal(2, back.Targets.Count);
		Assert.Equal("{}", back.Targets[0].ExtJson);
		Assert.Equal("sk1", back.SkillId);
	}

	[Fact]
	public void SubclassTravelsUnderItsBase()
	{
		var pong = new ZSP_PONG { PingNum = 7, ServiceType = 2, ServerTime = 1.5f };
		ZP_PING ping;
		ZP_PING.Deserialize(pong.Serialize(), out ping);
		var read = Assert.IsType<ZSP_PONG>(ping);
		Assert.Equal(7, read.PingNum);
		Assert.Equal(1.5f, read.ServerTime);
		// Tag 10 (length-delimited) holds the subclass part.
		Assert.Equal(0x52, pong.Serialize()[0]);
	}

	[Fact]
	public void InstanceDeserializeMergesWhileStaticOneStartsFresh()
	{
		var hello = new ZSP_QUEST_NPC_HELLO { NPCId = "n1", ReturnCode = 5, ErrorText = "old", NPCStatus = 3 };
		hello.Deserialize(new ZSP_QUEST_NPC_HELLO { NPCId = "n2", ReturnCode = 1 }.Serialize());
		Assert.Equal("n2", hello.NPCId);
		Assert.Equal(1, hello.ReturnCode);
		Assert.Equal("old", hello.ErrorText);
		Assert.Equal(3, hello.NPCStatus);

		var attack = Attack();
		// Repeated fields append on merge: two targets plus the two read in make four.
		attack.Deserialize(Attack().Serialize());
		Assert.Equal(4, attack.Targets.Count);

		ZSP_QUEST_NPC_HELLO fresh;
		ZSP_QUEST_NPC_HELLO.Deserialize(new ZSP_QUEST_NPC_HELLO { NPCId = "n2" }.Serialize(), out fresh);
		Assert.Null(fresh.ErrorText);
		Assert.Equal(0, fresh.NPCStatus);
	}

	[Fact]
	public void MergeFromCopiesOnlyTheFieldsItNames()
	{
		var target = new PB_PLAYER_MOVE { USN = "mine" };
		target.MergeFrom(new PB_PLAYER_MOVE { USN = "other", LocalX = 1, TargetZ = 4, MoveTime = 2 });
		// USN keeps its own value while the position and time fields are copied.
		Assert.Equal("mine", target.USN);
		Assert.Equal(1, target.LocalX);
		Assert.Equal(4, target.TargetZ);
		Assert.Equal(2, target.MoveTime);

		var chat = new ZP_CHAT_EVENT();
		chat.MergeFrom(new ZSP_CHAT_EVENT { Type = 1, SourceName = "a", Message = "hi", GuildId = "g" });
		Assert.Equal("hi", chat.Message);
		Assert.Equal("g", chat.GuildId);

		var attack = new ZP_BASIC_ATTACK();
		attack.MergeFrom(Attack());
		Assert.Equal(3, attack.ActorObjectId);
		Assert.Equal(9, attack.TargetObjectId);
	}
}
