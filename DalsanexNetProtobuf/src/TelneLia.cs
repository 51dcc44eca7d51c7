/*
 * Defines protobuf-net message classes for a game's network traffic, along with the small data
 * types they embed. Requests derive from PB_ABSTRACT_MSG. Each reply class derives from its
 * request and is registered on the request with ProtoInclude tag 10, so encoded reply bytes hold
 * the request's fields in the outer message and the reply's own fields nested under field 10.
 * PB_VECTOR and PB_TARGET_RESULT travel as nested messages or list items. Every class offers three
 * paths: Serialize returns a new byte array, instance Deserialize merges bytes into an existing
 * object, and static Deserialize builds a fresh object from bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dalsanex.Net.Protobuf
{
    /// <summary>
    /// Shared contract for messages handled without knowing their concrete type: copy fields from
    /// another instance, encode to bytes, or decode bytes into this instance. PB_PLAYER, PB_VECTOR,
    /// PB_TARGET_RESULT and PB_UPDATE_FIELD have the same method shapes but do not derive from it,
    /// so they cannot be passed where this type is expected.
    /// </summary>
    public abstract class PB_ABSTRACT_MSG
    {
        /// <summary>
        /// Implementations cast the argument with 'as' to their own class, so it must be that class
        /// or a subclass. Any other value, or null, gives null, and the first field read then
        /// throws NullReferenceException.
        /// </summary>
        public abstract void MergeFrom(PB_ABSTRACT_MSG from);

        public abstract byte[] Serialize();

        /// <summary>
        /// Implementations merge rather than replace. Calling this on a fresh instance yields only
        /// what buf contains.
        /// </summary>
        public abstract void Deserialize(byte[] buf);
    }

    /// <summary>
    /// Snapshot of one player's state, tagged 1 to 10. Pos and TPos are nested PB_VECTOR messages
    /// that are written only when not null, so after decoding they stay null unless the sender set
    /// them.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    public class PB_PLAYER
    {

        [ProtoBuf.ProtoMemberAttribute(1)]
        public string USN { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2)]
        public bool IsAtkEnd { get; set; }

        [ProtoBuf.ProtoMemberAttribute(3)]
        public int ObjectId { get; set; }

        [ProtoBuf.ProtoMemberAttribute(4)]
        public int Index { get; set; }

        [ProtoBuf.ProtoMemberAttribute(5)]
        public bool IsDied { get; set; }

        [ProtoBuf.ProtoMemberAttribute(6)]
        public bool IsBattle { get; set; }

        [ProtoBuf.ProtoMemberAttribute(7)]
        public int MoveType { get; set; }

        [ProtoBuf.ProtoMemberAttribute(8)]
        public float MoveTime { get; set; }

        [ProtoBuf.ProtoMemberAttribute(9)]
        public PB_VECTOR Pos { get; set; }

        [ProtoBuf.ProtoMemberAttribute(10)]
        public PB_VECTOR TPos { get; set; }

        public PB_PLAYER()
        {
        }

        /// <summary>
        /// Writes each non-default property under its tag into a new MemoryStream and returns a
        /// copy of its contents. protobuf-net skips zero, false and null values by default, so a
        /// player with every property at its default encodes to zero bytes.
        /// </summary>
        public byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        /// <summary>
        /// Merges into this object: tags present in buf overwrite current values and absent tags
        /// leave them as they are, so an empty buf changes nothing. A null buf throws
        /// ArgumentNullException from the MemoryStream constructor before protobuf-net runs.
        /// </summary>
        public void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            ProtoBuf.Serializer.Merge(ms, this);
        }

        /// <summary>
        /// protobuf-net creates the result through the parameterless constructor and then reads buf
        /// into it. Tags missing from the data therefore keep the constructor's values.
        /// </summary>
        public static void Deserialize(byte[] buf, out PB_PLAYER result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = ProtoBuf.Serializer.Deserialize<PB_PLAYER>(ms);
        }
    }

    /// <summary>
    /// Movement request with a start point (Local*) and a destination (Target*) as separate floats,
    /// plus a duration. ProtoInclude puts a PB_PLAYER_MOVE's extra fields inside field 10 of this
    /// message, so tag 10 must stay unused by this class's own members. Bytes written from a
    /// PB_PLAYER_MOVE and read through Deserialize&lt;PB_REQ_MOVE&gt; still come back as a
    /// PB_PLAYER_MOVE.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    [ProtoBuf.ProtoIncludeAttribute(10, typeof(PB_PLAYER_MOVE))]
    public class PB_REQ_MOVE : PB_ABSTRACT_MSG
    {

        [ProtoBuf.ProtoMemberAttribute(1)]
        public float LocalX { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2)]
        public float LocalY { get; set; }

        [ProtoBuf.ProtoMemberAttribute(3)]
        public float LocalZ { get; set; }

        [ProtoBuf.ProtoMemberAttribute(4)]
        public float TargetX { get; set; }

        [ProtoBuf.ProtoMemberAttribute(5)]
        public float TargetY { get; set; }

        [ProtoBuf.ProtoMemberAttribute(6)]
        public float TargetZ { get; set; }

        [ProtoBuf.ProtoMemberAttribute(7)]
        public float MoveTime { get; set; }

        public PB_REQ_MOVE()
        {
        }

        /// <summary>
        /// Copies all seven values unconditionally, including zeros, unlike protobuf Merge, which
        /// only overwrites tags present on the wire. PB_PLAYER_MOVE does not override this, so its
        /// USN is never copied by it.
        /// </summary>
        public override void MergeFrom(PB_ABSTRACT_MSG fromBase)
        {
            var from = fromBase as PB_REQ_MOVE;

            LocalX = from.LocalX;
            LocalY = from.LocalY;
            LocalZ = from.LocalZ;

            TargetX = from.TargetX;
            TargetY = from.TargetY;
            TargetZ = from.TargetZ;

            MoveTime = from.MoveTime;
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            ProtoBuf.Serializer.Merge(ms, this);
        }

        /// <summary>
        /// For Local 1/0/2.5, Target 4/0/6 and MoveTime 0.75 this yields "Local=1/0/2.5
        /// Target=4/0/6 MoveTime=0.75". string.Format uses the current culture, so the decimal
        /// separator can differ between machines.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Local={0}/{1}/{2} Target={3}/{4}/{5} MoveTime={6}",
                LocalX, LocalY, LocalZ,
                TargetX, TargetY, TargetZ,
                MoveTime);
        }

        public static void Deserialize(byte[] buf, out PB_REQ_MOVE result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = ProtoBuf.Serializer.Deserialize<PB_REQ_MOVE>(ms);
        }
    }

    /// <summary>
    /// Movement request tagged with a player's USN. Its tag 1 is numbered within the subtype's own
    /// message nested at field 10, so it does not clash with the base class's LocalX at tag 1.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    public class PB_PLAYER_MOVE : PB_REQ_MOVE
    {
        [ProtoBuf.ProtoMemberAttribute(1)]
        public string USN { get; set; }

        public PB_PLAYER_MOVE()
        {
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            ProtoBuf.Serializer.Merge(ms, this);
        }

        /// <summary>
        /// Prefixes the base text with the USN in brackets, for example "[p1] Local=…". A null USN
        /// prints as "[]".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0}] {1}", USN, base.ToString());
        }

        public static void Deserialize(byte[] buf, out PB_PLAYER_MOVE result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = ProtoBuf.Serializer.Deserialize<PB_PLAYER_MOVE>(ms);
        }
    }
    
    /// <summary>
    /// Outcome for one affected object, collected in the Targets lists of the reply classes.
    /// ExtJson is carried and printed as an opaque string.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class PB_TARGET_RESULT
    {
          
        [global::ProtoBuf.ProtoMemberAttribute(1)]
        public int ObjectId { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public bool IsTarget { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(3)]
        public bool IsActualApply { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(4)]
        public int EffectIndex { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(5)]
        public string ExtJson { get; set; }

        public PB_TARGET_RESULT()
        {
        }

        public byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            global::ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            global::ProtoBuf.Serializer.Merge(ms, this);
        }

        public static void Deserialize(byte[] buf, out PB_TARGET_RESULT result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = global::ProtoBuf.Serializer.Deserialize<PB_TARGET_RESULT>(ms);
        }

        /// <summary>
        /// Each reply's ToString prints one of these per line, for example "ObjectId=12
        /// IsTarget=True IsActualApply=False EffectIndex=3 ExtJson=" when ExtJson is null.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ObjectId={0} IsTarget={1} IsActualApply={2} EffectIndex={3} ExtJson={4}",
                ObjectId, IsTarget, IsActualApply, EffectIndex, ExtJson);
        }
    }

    /// <summary>
    /// Generic single-field update: FieldId picks the field and there is one slot per value type.
    /// Nothing here links a FieldId to the slot that matters, so writer and reader must agree on
    /// it. FieldId is a byte, so it holds 0 to 255.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    public class PB_UPDATE_FIELD
    {
          
        [ProtoBuf.ProtoMemberAttribute(1)]
        public byte FieldId { get; set; }
          
        [ProtoBuf.ProtoMemberAttribute(2)]
        public int ValueInt { get; set; }

        [ProtoBuf.ProtoMemberAttribute(3)]
        public bool ValueBool { get; set; }

        [ProtoBuf.ProtoMemberAttribute(4)]
        public string ValueString { get; set; }

        [ProtoBuf.ProtoMemberAttribute(5)]
        public float ValueFloat { get; set; }
        
        public PB_UPDATE_FIELD()
        {
        }

        public byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            ProtoBuf.Serializer.Merge(ms, this);
        }

        /// <summary>
        /// Prints only FieldId and ValueInt, so FieldId 4 with ValueInt 120 gives "4=120" whatever
        /// the other slots hold.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}={1}", FieldId, ValueInt);
        }

        public static void Deserialize(byte[] buf, out PB_UPDATE_FIELD result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = ProtoBuf.Serializer.Deserialize<PB_UPDATE_FIELD>(ms);
        }
    }

    /// <summary>
    /// Three-float position nested in PB_PLAYER and ZP_FIELD_PLAYER_SPAWN. Zero components are not
    /// written and decode back as 0, so the origin encodes to an empty message.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    public class PB_VECTOR
    {

        [ProtoBuf.ProtoMemberAttribute(1)]
        public float X { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2)]
        public float Y { get; set; }

        [ProtoBuf.ProtoMemberAttribute(3)]
        public float Z { get; set; }
        
        public PB_VECTOR()
        {
        }

        public byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            ProtoBuf.Serializer.Merge(ms, this);
        }

        public static void Deserialize(byte[] buf, out PB_VECTOR result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = ProtoBuf.Serializer.Deserialize<PB_VECTOR>(ms);
        }
    }

    #region [Z] Client to Server

    /// <summary>
    /// Attack request naming the actor and target object ids. ZSP_BASIC_ATTACK is nested under
    /// field 10, so a reply carries these two ids in its outer message.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    [ProtoBuf.ProtoIncludeAttribute(10, typeof(ZSP_BASIC_ATTACK))]
    public class ZP_BASIC_ATTACK : PB_ABSTRACT_MSG
    {

        [ProtoBuf.ProtoMemberAttribute(1)]
        public int ActorObjectId { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2)]
        public int TargetObjectId { get; set; }
        
        public ZP_BASIC_ATTACK()
        {
        }

        /// <summary>
        /// Copies the two ids only. ZSP_BASIC_ATTACK inherits this unchanged, so merging one reply
        /// into another copies none of its result fields or Targets.
        /// </summary>
        public override void MergeFrom(PB_ABSTRACT_MSG from)
        {
            var req = from as ZP_BASIC_ATTACK;

            ActorObjectId = req.ActorObjectId;
            TargetObjectId = req.TargetObjectId;
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            ProtoBuf.Serializer.Merge(ms, this);
        }

        public override string ToString()
        {
            return string.Format("ActorObjectId={0} TargetObjectId={1}", ActorObjectId, TargetObjectId);
        }

        public static void Deserialize(byte[] buf, out ZP_BASIC_ATTACK result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = ProtoBuf.Serializer.Deserialize<ZP_BASIC_ATTACK>(ms);
        }
    }
    
    /// <summary>
    /// Skill-cast request. ZSP_CAST_SKILL, nested under field 10, reuses this class's SkillId
    /// instead of declaring its own.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    [global::ProtoBuf.ProtoIncludeAttribute(10, typeof(ZSP_CAST_SKILL))]
    public class ZP_CAST_SKILL : PB_ABSTRACT_MSG
    {

        [global::ProtoBuf.ProtoMemberAttribute(1)]
        public int ActorObjectId { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public int TargetObjectId { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(3)]
        public string SkillId { get; set; }
        
        public ZP_CAST_SKILL()
        {
        }

        /// <summary>
        /// Overwrites all three members from the argument, so a null SkillId there replaces a set
        /// one here.
        /// </summary>
        public override void MergeFrom(PB_ABSTRACT_MSG from)
        {
            var req = from as ZP_CAST_SKILL;

            ActorObjectId = req.ActorObjectId;
            TargetObjectId = req.TargetObjectId;
            SkillId = req.SkillId;
        }
        
        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            global::ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            global::ProtoBuf.Serializer.Merge(ms, this);
        }

        public override string ToString()
        {
            return string.Format("ActorObjectId={0} TargetObjectId={1} SkillId={2}", ActorObjectId, TargetObjectId, SkillId);
        }

        public static void Deserialize(byte[] buf, out ZP_CAST_SKILL result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = global::ProtoBuf.Serializer.Deserialize<ZP_CAST_SKILL>(ms);
        }
    }
    
    /// <summary>
    /// Team-skill request identified by a string id and a single int target. The reply subtype is
    /// nested under field 10.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    [global::ProtoBuf.ProtoIncludeAttribute(10, typeof(ZSP_CAST_TEAM_SKILL))]
    public class ZP_CAST_TEAM_SKILL : PB_ABSTRACT_MSG
    {

        [global::ProtoBuf.ProtoMemberAttribute(1)]
        public string TeamSkillId { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public int Target { get; set; }
        
        /// <summary>
        /// TeamSkillId starts empty rather than null, and Target starts at -1. Both decode paths
        /// run or keep these values for tags absent from the data, so a message without tag 2 reads
        /// back with Target -1, not 0.
        /// </summary>
        public ZP_CAST_TEAM_SKILL()
        {
            this.TeamSkillId = string.Empty;
            this.Target = -1;
        }

        public override void MergeFrom(PB_ABSTRACT_MSG from)
        {
            var req = from as ZP_CAST_TEAM_SKILL;

            TeamSkillId = req.TeamSkillId;
            Target = req.Target;
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            global::ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            global::ProtoBuf.Serializer.Merge(ms, this);
        }

        public override string ToString()
        {
            return string.Format("TeamSkillId={0} Target={1}", TeamSkillId, Target);
        }

        public static void Deserialize(byte[] buf, out ZP_CAST_TEAM_SKILL result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = global::ProtoBuf.Serializer.Deserialize<ZP_CAST_TEAM_SKILL>(ms);
        }
    }
    
    /// <summary>
    /// Chat message with the sender's USN and name, appearance bytes (CharType, CharGender), a
    /// CharId, the text, and optional TargetName and GuildId. Type, CharType and CharGender are
    /// bytes, limited to 0–255.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    [global::ProtoBuf.ProtoIncludeAttribute(10, typeof(ZSP_CHAT_EVENT))]
    public class ZP_CHAT_EVENT : PB_ABSTRACT_MSG
    {

        [global::ProtoBuf.ProtoMemberAttribute(1)]
        public byte Type { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public string SourceUSN { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(3)]
        public string SourceName { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(4)]
        public byte CharType { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(5)]
        public string CharId { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(6)]
        public byte CharGender { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(7)]
        public string Message { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(8)]
        public string TargetName { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(9)]
        public string GuildId { get; set; }
        
        public ZP_CHAT_EVENT()
        {
        }

        /// <summary>
        /// Copies all nine members as they stand, nulls included. A subclass's own members are not
        /// copied here.
        /// </summary>
        public override void MergeFrom(PB_ABSTRACT_MSG fromBase)
        {
            var from = fromBase as ZP_CHAT_EVENT;

            Type = from.Type;
            SourceUSN = from.SourceUSN;
            SourceName = from.SourceName;
            CharType = from.CharType;
            CharId = from.CharId;
            CharGender = from.CharGender;
            Message = from.Message;
            TargetName = from.TargetName;
            GuildId = from.GuildId;
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            ProtoBuf.Serializer.Merge(ms, this);
        }

        public override string ToString()
        {
            return string.Format("Type={0} SourceUSN={1} SourceName={2} CharType={3} CharId={4} CharGender={5} Message={6} TargetName={7} GuildId={8}",
                Type, SourceUSN, SourceName, CharType, CharId, CharGender, Message, TargetName, GuildId);
        }

        public static void Deserialize(byte[] buf, out ZP_CHAT_EVENT result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = ProtoBuf.Serializer.Deserialize<ZP_CHAT_EVENT>(ms);
        }
    }
    
    /// <summary>
    /// Spawn request carrying only a location. It has no ProtoInclude, so unlike the other requests
    /// it has no subtype nested at field 10.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    public class ZP_FIELD_PLAYER_SPAWN : PB_ABSTRACT_MSG
    {

        [ProtoBuf.ProtoMemberAttribute(1)]
        public PB_VECTOR Loc { get; set; }
        
        public ZP_FIELD_PLAYER_SPAWN()
        {
        }

        /// <summary>
        /// Assigns the PB_VECTOR reference itself, so both messages share one vector and later
        /// changes to its X, Y or Z show through either message.
        /// </summary>
        public override void MergeFrom(PB_ABSTRACT_MSG fromBase)
        {
            var from = fromBase as ZP_FIELD_PLAYER_SPAWN;

            this.Loc = from.Loc;
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            ProtoBuf.Serializer.Merge(ms, this);
        }

        /// <summary>
        /// Returns an empty string, so logging this message shows nothing of Loc.
        /// </summary>
        public override string ToString()
        {
            return "";
        }

        public static void Deserialize(byte[] buf, out ZP_FIELD_PLAYER_SPAWN result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = ProtoBuf.Serializer.Deserialize<ZP_FIELD_PLAYER_SPAWN>(ms);
        }
    }
    
    /// <summary>
    /// Ping carrying a one-byte number. ZSP_PONG is registered at field 10, so pong bytes read
    /// through this type come back as the subtype.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    [ProtoBuf.ProtoIncludeAttribute(10, typeof(ZSP_PONG))]
    public class ZP_PING : PB_ABSTRACT_MSG
    {

        [ProtoBuf.ProtoMemberAttribute(1)]
        public byte PingNum { get; set; }
        
        public ZP_PING()
        {
        }

        /// <summary>
        /// A PingNum of 0 is not written on the wire and still decodes as 0, so every value from 0
        /// to 255 round-trips.
        /// </summary>
        public ZP_PING(byte pingNum)
        {
            this.PingNum = pingNum;
        }

        public override void MergeFrom(PB_ABSTRACT_MSG fromBase)
        {
            var from = fromBase as ZP_PING;

            this.PingNum = from.PingNum;
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            ProtoBuf.Serializer.Merge(ms, this);
        }

        public override string ToString()
        {
            return "";
        }

        public static void Deserialize(byte[] buf, out ZP_PING result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = ProtoBuf.Serializer.Deserialize<ZP_PING>(ms);
        }
    }
    
    /// <summary>
    /// Request addressed to an NPC by its string id. Its reply subtype is nested under field 10.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    [global::ProtoBuf.ProtoIncludeAttribute(10, typeof(ZSP_QUEST_NPC_HELLO))]
    public class ZP_QUEST_NPC_HELLO : PB_ABSTRACT_MSG
    {

        [global::ProtoBuf.ProtoMemberAttribute(1)]
        public string NPCId { get; set; }

        public ZP_QUEST_NPC_HELLO()
        {
        }

        public override void MergeFrom(PB_ABSTRACT_MSG fromBase)
        {
            var from = fromBase as ZP_QUEST_NPC_HELLO;

            this.NPCId = from.NPCId;
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            global::ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            global::ProtoBuf.Serializer.Merge(ms, this);
        }

        public override string ToString()
        {
            return string.Format("NPCId={0}", NPCId);
        }

        public static void Deserialize(byte[] buf, out ZP_QUEST_NPC_HELLO result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = global::ProtoBuf.Serializer.Deserialize<ZP_QUEST_NPC_HELLO>(ms);
        }
    }

    #endregion

    #region [Z] Server to Client

    /// <summary>
    /// Reply to ZP_BASIC_ATTACK. The inherited ids travel in the outer message and this class's
    /// tags 1 to 7 inside field 10, so ReturnCode at tag 1 does not collide with ActorObjectId.
    /// </summary>
    [ProtoBuf.ProtoContractAttribute()]
    public class ZSP_BASIC_ATTACK : ZP_BASIC_ATTACK
    {

        [ProtoBuf.ProtoMemberAttribute(1)]
        public int ReturnCode { get; set; }

        [ProtoBuf.ProtoMemberAttribute(2)]
        public string ErrorText { get; set; }

        [ProtoBuf.ProtoMemberAttribute(3)]
        public string SkillId { get; set; }

        [ProtoBuf.ProtoMemberAttribute(4)]
        public int SkillLevel { get; set; }
        
        [ProtoBuf.ProtoMemberAttribute(5)]
        public byte TurnType { get; set; }

        [ProtoBuf.ProtoMemberAttribute(6)]
        public byte TargetType { get; set; }
          
        /// <summary>
        /// protobuf-net adds incoming items to this existing list.
        /// The constructor must create the list first, and an instance-level Deserialize appends to
        /// targets already present.
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(7)]
        public List<PB_TARGET_RESULT> Targets { get; set; }

        /// <summary>
        /// Static Deserialize also runs this constructor, so a decoded reply starts with a
        /// non-null, possibly empty list that ToString can count.
        /// </summary>
        public ZSP_BASIC_ATTACK()
        {
            this.Targets = new List<PB_TARGET_RESULT>();
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            ProtoBuf.Serializer.Merge(ms, this);
        }

        public static void Deserialize(byte[] buf, out ZSP_BASIC_ATTACK result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = ProtoBuf.Serializer.Deserialize<ZSP_BASIC_ATTACK>(ms);
        }

        /// <summary>
        /// Builds one header line and then one line per target. AppendLine is called before each
        /// target, so the text never ends with a newline. With ReturnCode 0, a null ErrorText and
        /// two targets, the header reads "… ReturnCode=0() … Targets=2" followed by two
        /// PB_TARGET_RESULT lines.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(string.Format("{0} ReturnCode={1}({2}) SkillLevel={3} TurnType={4} TargetType={5} Targets={6}", 
                base.ToString(),
                ReturnCode, 
                ErrorText, 
                SkillLevel, 
                TurnType, 
                TargetType, 
                Targets.Count));

            for (int ii = 0; ii < Targets.Count; ++ii)
            {
                sb.AppendLine();
                var ackTarget = Targets[ii];
                sb.Append(ackTarget.ToString());
            }

            return sb.ToString();
        }

		/// <summary>
		/// Appends to the list the constructor created. Duplicates are kept, and insertion order is
		/// the order in which targets are encoded and printed.
		/// </summary>
		public void AddTarget(PB_TARGET_RESULT target)
		{
            this.Targets.Add(target);
		}
    }
    
    /// <summary>
    /// Reply to ZP_CAST_SKILL. SkillId comes from the base at tag 3, while this class's own tag 3
    /// is SkillLevel inside field 10.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ZSP_CAST_SKILL : ZP_CAST_SKILL
    {

        [global::ProtoBuf.ProtoMemberAttribute(1)]
        public int ReturnCode { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public string ErrorText { get; set; }
        
		[global::ProtoBuf.ProtoMemberAttribute(3)]
        public int SkillLevel { get; set; }
        
		[global::ProtoBuf.ProtoMemberAttribute(4)]
        public byte TurnType { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(5)]
        public List<PB_TARGET_RESULT> Targets { get; set; }

        public ZSP_CAST_SKILL()
        {
            this.Targets = new List<PB_TARGET_RESULT>();
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            global::ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            global::ProtoBuf.Serializer.Merge(ms, this);
        }

        public static void Deserialize(byte[] buf, out ZSP_CAST_SKILL result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = global::ProtoBuf.Serializer.Deserialize<ZSP_CAST_SKILL>(ms);
        }

        /// <summary>
        /// Uses the same layout as ZSP_BASIC_ATTACK's text, minus TargetType. base.ToString
        /// supplies the actor, target and SkillId.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(string.Format("{0} ReturnCode={1}({2}) SkillLevel={3} TurnType={4} Targets={5}", 
                base.ToString(),
                ReturnCode,
                ErrorText,
                SkillLevel,
                TurnType,
                Targets.Count));

            for (int ii = 0; ii < Targets.Count; ++ii)
            {
                sb.AppendLine();
                var ackTarget = Targets[ii];
                sb.Append(ackTarget.ToString());
            }

            return sb.ToString();
        }

		public void AddTarget(PB_TARGET_RESULT target)
		{
            this.Targets.Add(target);
		}
    }
    
    /// <summary>
    /// Reply to ZP_CAST_TEAM_SKILL listing the caster object ids and one result per target. Casters
    /// is a repeated int field encoded in list order.
    /// </summary>
    [global::ProtoBuf.ProtoContractAttribute()]
    public class ZSP_CAST_TEAM_SKILL : ZP_CAST_TEAM_SKILL
    {

        [global::ProtoBuf.ProtoMemberAttribute(1)]
        public int ReturnCode { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(2)]
        public string ErrorText { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(3)]
        public int TeamSkillLevel { get; set; }

        [global::ProtoBuf.ProtoMemberAttribute(4)]
        public List<int> Casters { get; set; }
          
        [global::ProtoBuf.ProtoMemberAttribute(5)]
        public List<PB_TARGET_RESULT> Targets { get; set; }

        /// <summary>
        /// The base constructor runs first, so TeamSkillId and Target also start empty and at -1
        /// here. Both lists exist up front so that Merge appends into them and ToString can loop
        /// without null checks.
        /// </summary>
        public ZSP_CAST_TEAM_SKILL()
        {
            this.TeamSkillLevel = -1;

            Casters = new List<int>();
            Targets = new List<PB_TARGET_RESULT>();
        }

        public override byte[] Serialize()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            global::ProtoBuf.Serializer.Serialize(ms, this);
            return ms.ToArray();
        }

        public override void Deserialize(byte[] buf)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            global::ProtoBuf.Serializer.Merge(ms, this);
        }

        public static void Deserialize(byte[] buf, out ZSP_CAST_TEAM_SKILL result)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buf);
            result = global::ProtoBuf.Serializer.Deserialize<ZSP_CAST_TEAM_SKILL>(ms);
        }

        /// <summary>
        /// Joins caster ids with ", " and adds no separator after the last one: [3, 7, 9] gives "3,
        /// 7, 9", a single id gives just that id, and an empty list gives an empty string.
        /// </summary>
        public override string ToString()
        {
            var casterBuf = new StringBuilder();
            for (int ii = 0; ii < this.Casters.Count; ++ii)
            {
                casterBuf.Append(Casters[ii]);
                if (ii + 1 < Casters.Count)
                {
                    casterBuf.Append(", ");
                }
            }

            var sb = new StringBuilder();
            sb.Append(string.Format("{0} ReturnCode={1}({2}) Casters={3} Targets={4}", 
                base.ToString(), 
                ReturnCode, 
                ErrorText, 
                casterBuf.ToString(),
                Targets.Count));

            for (int ii = 0; ii < Targets.Count; ++ii)
            {
                sb.AppendLine();
                var ackTarget = Targets[ii];
                sb.Append(ackTarget.ToString());
            }

            return sb.ToString();
        }

		/// <summary>
		/// Only Targets has a helper; Casters is filled through the list itself.
		/// </summary>
		public void AddTarget(PB_TARGET_RESULT target)
		{
            this.Targets.Add(target);
		}
    }

    #endregion
}
