/*
 * Encodes and decodes the game's network message classes in protocol-buffer wire format for a
 * protobuf-net TypeModel. Serialize and Deserialize receive a key that GetKeyImpl looks up in the
 * knownTypes table, then dispatch to a static Write or Read overload for that type. These
 * overloads call each other for nested messages, lists and derived response types. Each Write
 * emits only non-default values under fixed field numbers, and each Read loops over field headers,
 * creating its object lazily, so the numbers and wire types in a Write must match its Read. A
 * derived type travels inside its base message as nested field 10.
 */
namespace Dalsanex.Net.Protobuf
{
    public sealed partial class BelvoRia : global::ProtoBuf.Meta.TypeModel
    {
        #region Write methods
        /// <summary>
        /// Writes a PB_PLAYER as fields 1 to 10 and skips each value equal to its type default, so
        /// a player with only ObjectId = 5 set produces just field 3. Pos and TPos are nested
        /// PB_VECTOR messages written length-delimited. No derived type is handled for PB_PLAYER,
        /// so anything but the exact type is rejected before output starts.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.PB_PLAYER obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            // The exact-type test runs before any bytes are written. ThrowUnexpectedSubtype fires
            // for any class derived from PB_PLAYER, and a null obj fails here on the GetType()
            // call.
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.PB_PLAYER)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.PB_PLAYER), ((object)obj).GetType());
            string tmpUSN = obj.USN;
            // Only null is omitted. An empty string is not null and is still written as a
            // zero-length field 1.
            if (tmpUSN != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpUSN, writer);
            }
            bool tmpIsAtkEnd = obj.IsAtkEnd;
            // Booleans go out only when true, so on the wire false and an absent field look the
            // same, and the reader then leaves the property as it was.
            if (tmpIsAtkEnd != false)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteBoolean(tmpIsAtkEnd, writer);
            }
            int tmpObjectId = obj.ObjectId;
            // ObjectId 0 is not written. A negative id is written as a ten-byte varint, because
            // int32 varints sign-extend to 64 bits.
            if (tmpObjectId != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpObjectId, writer);
            }
            int tmpIndex = obj.Index;
            if (tmpIndex != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpIndex, writer);
            }
            bool tmpIsDied = obj.IsDied;
            if (tmpIsDied != false)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteBoolean(tmpIsDied, writer);
            }
            bool tmpIsBattle = obj.IsBattle;
            if (tmpIsBattle != false)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteBoolean(tmpIsBattle, writer);
            }
            int tmpMoveType = obj.MoveType;
            if (tmpMoveType != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpMoveType, writer);
            }
            float tmpMoveTime = obj.MoveTime;
            // default(float) is 0f. A value of -0f compares equal to it and is dropped, while NaN
            // compares unequal and is written. Fixed32 carries the four IEEE bytes.
            if (tmpMoveTime != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpMoveTime, writer);
            }
            global::Dalsanex.Net.Protobuf.PB_VECTOR tmpPos = obj.Pos;
            if (tmpPos != null)
            {
                // Field 9 is length-delimited. StartSubItem and EndSubItem bracket the nested
                // Write so that the length of the vector's bytes can be recorded, so the three
                // calls must stay paired and in this order.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(tmpPos, writer);
                Write(tmpPos, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            global::Dalsanex.Net.Protobuf.PB_VECTOR tmpTPos = obj.TPos;
            if (tmpTPos != null)
            {
                // In this message field 10 is an ordinary member holding TPos, not the
                // derived-type slot that the ZP_ messages reserve for their responses.
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(tmpTPos, writer);
                Write(tmpTPos, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads PB_PLAYER fields until ReadFieldHeader returns 0 at the end of the message or
        /// sub-item. When obj is passed in, values present in the stream overwrite its properties
        /// and absent ones keep their old values. When obj is null, a new instance is created on
        /// the first field, or at the end if no field arrives, so the result is never null.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.PB_PLAYER Read(global::Dalsanex.Net.Protobuf.PB_PLAYER obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            // Field headers may come in any order, and a number seen twice is processed twice, the
            // later value winning for scalars.
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        // Each case creates the instance lazily and registers it with the reader
                        // through NoteObject before any property is set, so nothing is allocated
                        // for a caller-supplied object.
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                        global::System.String tmpUSN = source.ReadString();
                        // A null read leaves the previous USN in place instead of clearing it.
                        if (tmpUSN != null)
                        {
                            obj.USN = tmpUSN;
                        }
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                        bool tmpIsAtkEnd = source.ReadBoolean();
                        obj.IsAtkEnd = tmpIsAtkEnd;
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                        // ReadInt32 decodes the varint produced by WriteInt32: a field-3 value of
                        // 5 becomes ObjectId 5.
                        int tmpObjectId = source.ReadInt32();
                        obj.ObjectId = tmpObjectId;
                        continue;
                    case 4:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                        int tmpIndex = source.ReadInt32();
                        obj.Index = tmpIndex;
                        continue;
                    case 5:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                        bool tmpIsDied = source.ReadBoolean();
                        obj.IsDied = tmpIsDied;
                        continue;
                    case 6:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                        bool tmpIsBattle = source.ReadBoolean();
                        obj.IsBattle = tmpIsBattle;
                        continue;
                    case 7:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                        int tmpMoveType = source.ReadInt32();
                        obj.MoveType = tmpMoveType;
                        continue;
                    case 8:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                        // ReadSingle consumes the four-byte Fixed32 payload, so a MoveTime sent as
                        // 1.5 arrives as exactly 1.5f.
                        float tmpMoveTime = source.ReadSingle();
                        obj.MoveTime = tmpMoveTime;
                        continue;
                    case 9:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                        // The current Pos is handed to the nested Read. A field 9 carrying only X
                        // updates X and keeps the existing Y and Z. When Pos is null, a new
                        // PB_VECTOR is made.
                        global::Dalsanex.Net.Protobuf.PB_VECTOR tmppos = obj.Pos;
                        global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Dalsanex.Net.Protobuf.PB_VECTOR tmpPos= Read(tmppos, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                        // The nested Read never returns null, so this assignment always runs. When
                        // Pos already existed, the nested Read returns that same object.
                        if (tmpPos != null)
                        {
                            obj.Pos = tmpPos;
                        }
                        continue;
                    case 10:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                        // Handled like Pos, but for field 10 and TPos. Two occurrences of field 10
                        // in one message are merged into one vector.
                        global::Dalsanex.Net.Protobuf.PB_VECTOR tmptPos = obj.TPos;
                        global::ProtoBuf.SubItemToken subToken22 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Dalsanex.Net.Protobuf.PB_VECTOR tmpTPos= Read(tmptPos, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken22, source);
                        if (tmpTPos != null)
                        {
                            obj.TPos = tmpTPos;
                        }
                        continue;
                }
                // Any other field number is skipped together with its payload, so an unknown field
                // does not stop the read. The instance is still created first.
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
                source.SkipField();
            }
            // Reached when the message had no fields at all, such as a zero-length sub-item. An
            // empty PB_PLAYER is returned instead of null.
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes only what PB_PLAYER_MOVE adds on top of PB_REQ_MOVE: USN as field 1. It is called
        /// from the PB_REQ_MOVE writer inside that message's field 10. It writes none of the
        /// inherited LocalX to MoveTime values, which the base writer emits afterwards in the outer
        /// message, so field 1 here does not clash with LocalX.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            // Only the exact type passes, so a class derived further from PB_PLAYER_MOVE throws.
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE), ((object)obj).GetType());
            string tmpUSN = obj.USN;
            if (tmpUSN != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpUSN, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads the nested field-10 body of a PB_REQ_MOVE, which carries only USN. The obj passed
        /// in is either the PB_PLAYER_MOVE the base reader is already filling, or null. The
        /// returned object becomes the base reader's current object, and the inherited properties
        /// are then set by the caller's loop, not here.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE Read(global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE(), source);
                        global::System.String tmpUSN = source.ReadString();
                        // The old USN is kept when ReadString yields null.
                        if (tmpUSN != null)
                        {
                            obj.USN = tmpUSN;
                        }
                        continue;
                }
                // Inside the nested body, any number other than 1 is skipped.
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes a PB_REQ_MOVE or its derived PB_PLAYER_MOVE. For the derived type the extra
        /// members go first, as a nested message in field 10, and the inherited floats follow as
        /// fields 1 to 7 of the outer message. A PB_PLAYER_MOVE with USN set and LocalX = 2
        /// therefore produces field 10 containing field 1, then outer field 1 holding 2.0f.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.PB_REQ_MOVE obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            // The derived path is chosen by an is-test, not an exact-type test, so a
            // PB_PLAYER_MOVE never reaches the exact-type check in the else branch.
            if (obj is global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                Write((global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE)obj, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                // Any other class derived from PB_REQ_MOVE is rejected here.
                if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.PB_REQ_MOVE))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.PB_REQ_MOVE), ((object)obj).GetType());
            }
            // Both types share the seven float fields. They are written in the outer message, and
            // each is skipped when it equals 0f.
            float tmpLocalX = obj.LocalX;
            if (tmpLocalX != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpLocalX, writer);
            }
            float tmpLocalY = obj.LocalY;
            if (tmpLocalY != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpLocalY, writer);
            }
            float tmpLocalZ = obj.LocalZ;
            if (tmpLocalZ != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpLocalZ, writer);
            }
            float tmpTargetX = obj.TargetX;
            if (tmpTargetX != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpTargetX, writer);
            }
            float tmpTargetY = obj.TargetY;
            if (tmpTargetY != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpTargetY, writer);
            }
            float tmpTargetZ = obj.TargetZ;
            if (tmpTargetZ != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpTargetZ, writer);
            }
            float tmpMoveTime = obj.MoveTime;
            if (tmpMoveTime != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpMoveTime, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads a PB_REQ_MOVE and upgrades the result to PB_PLAYER_MOVE when field 10 appears.
        /// Fields 1 to 7 are applied to whatever object is current. Field 10 replaces obj with the
        /// derived instance returned by the nested Read, so the returned object may be a
        /// PB_PLAYER_MOVE even though the declared type is PB_REQ_MOVE.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.PB_REQ_MOVE Read(global::Dalsanex.Net.Protobuf.PB_REQ_MOVE obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_REQ_MOVE(), source);
                        float tmpLocalX = source.ReadSingle();
                        obj.LocalX = tmpLocalX;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_REQ_MOVE(), source);
                        float tmpLocalY = source.ReadSingle();
                        obj.LocalY = tmpLocalY;
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_REQ_MOVE(), source);
                        float tmpLocalZ = source.ReadSingle();
                        obj.LocalZ = tmpLocalZ;
                        continue;
                    case 4:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_REQ_MOVE(), source);
                        float tmpTargetX = source.ReadSingle();
                        obj.TargetX = tmpTargetX;
                        continue;
                    case 5:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_REQ_MOVE(), source);
                        float tmpTargetY = source.ReadSingle();
                        obj.TargetY = tmpTargetY;
                        continue;
                    case 6:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_REQ_MOVE(), source);
                        float tmpTargetZ = source.ReadSingle();
                        obj.TargetZ = tmpTargetZ;
                        continue;
                    case 7:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_REQ_MOVE(), source);
                        float tmpMoveTime = source.ReadSingle();
                        obj.MoveTime = tmpMoveTime;
                        continue;
                    case 10:
                        // This branch runs when field 10 arrives after a plain PB_REQ_MOVE has
                        // already been built from earlier base fields. A PB_PLAYER_MOVE is created
                        // and ProtoReader.Merge moves the values gathered so far onto it. Because
                        // the writer puts field 10 first, obj is usually still null here and the
                        // branch is skipped.
                        if (obj != null && !(obj is global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE))
                        {
                            global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE tmpSubtype = new global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE();
                            global::ProtoBuf.ProtoReader.NoteObject(tmpSubtype, source);
                            obj = (global::Dalsanex.Net.Protobuf.PB_REQ_MOVE)global::ProtoBuf.ProtoReader.Merge(source, (global::Dalsanex.Net.Protobuf.PB_REQ_MOVE)obj, tmpSubtype);
                        }
                        // If obj is null, the cast gives null and the nested Read creates the
                        // PB_PLAYER_MOVE. If obj already is one, that instance is filled further.
                        global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE tmpSelf2 = Read((global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE)obj, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                        // After this, the base cases set LocalX and the other floats on the
                        // derived instance.
                        obj = tmpSelf2;
                        continue;
                }
                // The fallback instance is a plain PB_REQ_MOVE, so a later field 10 would take the
                // Merge branch above.
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_REQ_MOVE(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_REQ_MOVE(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes one target entry as fields 1 to 5. The attack and skill responses call it for
        /// each element of their Targets lists. ExtJson is sent as an ordinary string and its
        /// content is not examined here.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            // Every element of a Targets list passes this test, so each element must be exactly
            // PB_TARGET_RESULT and not null.
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT), ((object)obj).GetType());
            int tmpObjectId = obj.ObjectId;
            if (tmpObjectId != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpObjectId, writer);
            }
            // Only true flags are sent. An entry with both flags false, ObjectId 0, EffectIndex 0
            // and no ExtJson is therefore written as an empty nested message.
            bool tmpIsTarget = obj.IsTarget;
            if (tmpIsTarget != false)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteBoolean(tmpIsTarget, writer);
            }
            bool tmpIsActualApply = obj.IsActualApply;
            if (tmpIsActualApply != false)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteBoolean(tmpIsActualApply, writer);
            }
            int tmpEffectIndex = obj.EffectIndex;
            if (tmpEffectIndex != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpEffectIndex, writer);
            }
            string tmpExtJson = obj.ExtJson;
            if (tmpExtJson != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpExtJson, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads one target entry. The list readers always pass null, so each element is a new
        /// instance, even when its sub-message is empty. The list count thus equals the number of
        /// field occurrences.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT Read(global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT(), source);
                        int tmpObjectId = source.ReadInt32();
                        obj.ObjectId = tmpObjectId;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT(), source);
                        bool tmpIsTarget = source.ReadBoolean();
                        obj.IsTarget = tmpIsTarget;
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT(), source);
                        bool tmpIsActualApply = source.ReadBoolean();
                        obj.IsActualApply = tmpIsActualApply;
                        continue;
                    case 4:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT(), source);
                        int tmpEffectIndex = source.ReadInt32();
                        obj.EffectIndex = tmpEffectIndex;
                        continue;
                    case 5:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT(), source);
                        global::System.String tmpExtJson = source.ReadString();
                        // ExtJson keeps its prior value when the read yields null.
                        if (tmpExtJson != null)
                        {
                            obj.ExtJson = tmpExtJson;
                        }
                        continue;
                }
                // Numbers above 5 are skipped without error.
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes one field update: FieldId plus four typed value slots. A slot is written only
        /// when it is non-default, so a receiver cannot tell a slot set to 0, false or 0f from one
        /// left unset. A FieldId of 0 is likewise not written.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD), ((object)obj).GetType());
            byte tmpFieldId = obj.FieldId;
            if (tmpFieldId != default(byte))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                // The byte goes out as a varint. A value of 200 takes two bytes, because each
                // varint byte carries seven bits.
                global::ProtoBuf.ProtoWriter.WriteByte(tmpFieldId, writer);
            }
            int tmpValueInt = obj.ValueInt;
            if (tmpValueInt != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpValueInt, writer);
            }
            bool tmpValueBool = obj.ValueBool;
            if (tmpValueBool != false)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteBoolean(tmpValueBool, writer);
            }
            string tmpValueString = obj.ValueString;
            if (tmpValueString != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpValueString, writer);
            }
            float tmpValueFloat = obj.ValueFloat;
            if (tmpValueFloat != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpValueFloat, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads one update entry for ZSP_UPDATE_FIELDS. The five slots are read independently, so
        /// one entry may carry several of them and each one is stored.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD Read(global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD(), source);
                        // ReadByte reads back the varint that WriteByte produced from the byte
                        // property.
                        byte tmpFieldId = source.ReadByte();
                        obj.FieldId = tmpFieldId;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD(), source);
                        int tmpValueInt = source.ReadInt32();
                        obj.ValueInt = tmpValueInt;
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD(), source);
                        bool tmpValueBool = source.ReadBoolean();
                        obj.ValueBool = tmpValueBool;
                        continue;
                    case 4:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD(), source);
                        global::System.String tmpValueString = source.ReadString();
                        if (tmpValueString != null)
                        {
                            obj.ValueString = tmpValueString;
                        }
                        continue;
                    case 5:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD(), source);
                        float tmpValueFloat = source.ReadSingle();
                        obj.ValueFloat = tmpValueFloat;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes a three-float vector as fields 1, 2 and 3 in Fixed32 encoding, nested inside
        /// PB_PLAYER and ZP_FIELD_PLAYER_SPAWN. Components equal to 0f are left out. The origin is
        /// therefore an empty message, and (1, 0, 2) becomes fields 1 and 3 only: a one-byte header
        /// plus four bytes each, ten bytes in all.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.PB_VECTOR obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.PB_VECTOR))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.PB_VECTOR), ((object)obj).GetType());
            float tmpX = obj.X;
            if (tmpX != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpX, writer);
            }
            float tmpY = obj.Y;
            if (tmpY != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpY, writer);
            }
            float tmpZ = obj.Z;
            if (tmpZ != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpZ, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads a vector into obj, which callers pass as the existing Pos, TPos or Loc. A missing
        /// component keeps its current value instead of becoming 0. Example: (1, 0, 2) read into an
        /// object that already holds Y = 7 yields (1, 7, 2).
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.PB_VECTOR Read(global::Dalsanex.Net.Protobuf.PB_VECTOR obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_VECTOR(), source);
                        float tmpX = source.ReadSingle();
                        obj.X = tmpX;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_VECTOR(), source);
                        float tmpY = source.ReadSingle();
                        obj.Y = tmpY;
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_VECTOR(), source);
                        float tmpZ = source.ReadSingle();
                        obj.Z = tmpZ;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_VECTOR(), source);
                source.SkipField();
            }
            // An empty sub-item, such as the one written for the origin, ends here when obj was
            // null and produces a new zero vector.
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.PB_VECTOR(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes a basic-attack message. For the derived ZSP_BASIC_ATTACK, the derived members are
        /// nested in field 10 first. ActorObjectId and TargetObjectId follow as fields 1 and 2 of
        /// the outer message for both types.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            // A ZSP_BASIC_ATTACK looked up through knownTypes also arrives here, because it shares
            // key 12 with its base type.
            if (obj is global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                Write((global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK)obj, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                // Only the base type itself gets past this point without throwing.
                if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK), ((object)obj).GetType());
            }
            int tmpActorObjectId = obj.ActorObjectId;
            if (tmpActorObjectId != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpActorObjectId, writer);
            }
            int tmpTargetObjectId = obj.TargetObjectId;
            if (tmpTargetObjectId != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpTargetObjectId, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads fields 1 and 2 onto the current object and switches to ZSP_BASIC_ATTACK when field
        /// 10 is met. The returned object has the derived type exactly when field 10 was present.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK Read(global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK(), source);
                        int tmpActorObjectId = source.ReadInt32();
                        obj.ActorObjectId = tmpActorObjectId;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK(), source);
                        int tmpTargetObjectId = source.ReadInt32();
                        obj.TargetObjectId = tmpTargetObjectId;
                        continue;
                    case 10:
                        // This Merge branch handles a plain ZP_BASIC_ATTACK that received
                        // ActorObjectId or TargetObjectId before field 10. Ordinary writer output
                        // puts field 10 first and skips it.
                        if (obj != null && !(obj is global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK))
                        {
                            global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK tmpSubtype = new global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK();
                            global::ProtoBuf.ProtoReader.NoteObject(tmpSubtype, source);
                            obj = (global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK)global::ProtoBuf.ProtoReader.Merge(source, (global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK)obj, tmpSubtype);
                        }
                        global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        // When an instance is passed, the nested Read returns that same instance.
                        // When obj was null, it returns a new one.
                        global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK tmpSelf2 = Read((global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK)obj, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                        // Any fields 1 and 2 after field 10 are now set on the derived instance.
                        obj = tmpSelf2;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes the response-only members of a basic attack inside the parent's field 10: return
        /// code, error text, skill id and level, two byte-sized type codes, and the Targets list.
        /// Targets is field 7, repeated once per element, each element a nested PB_TARGET_RESULT. A
        /// list of three gives three field-7 entries, and an empty or null list gives none.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK), ((object)obj).GetType());
            int tmpReturnCode = obj.ReturnCode;
            if (tmpReturnCode != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpReturnCode, writer);
            }
            string tmpErrorText = obj.ErrorText;
            if (tmpErrorText != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpErrorText, writer);
            }
            string tmpSkillId = obj.SkillId;
            if (tmpSkillId != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpSkillId, writer);
            }
            int tmpSkillLevel = obj.SkillLevel;
            if (tmpSkillLevel != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpSkillLevel, writer);
            }
            byte tmpTurnType = obj.TurnType;
            // Byte codes are compared with 0 and sent as varints, so a code of 0 never appears on
            // the wire.
            if (tmpTurnType != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteByte(tmpTurnType, writer);
            }
            byte tmpTargetType = obj.TargetType;
            if (tmpTargetType != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteByte(tmpTargetType, writer);
            }
            // Elements are written in index order, and the reader keeps that order by appending.
            if (obj.Targets != null)
            {
                global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT> tmp = obj.Targets;
                for (int i = 0; i < tmp.Count; ++i)
                {
                    global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT val = tmp[i];
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val, writer);
                    Write(val, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads the nested field-10 body of a ZP_BASIC_ATTACK. The inherited ActorObjectId and
        /// TargetObjectId are handled by the outer ZP_BASIC_ATTACK loop, which continues on the
        /// instance this method returns.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK Read(global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK(), source);
                        int tmpReturnCode = source.ReadInt32();
                        obj.ReturnCode = tmpReturnCode;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK(), source);
                        global::System.String tmpErrorText = source.ReadString();
                        if (tmpErrorText != null)
                        {
                            obj.ErrorText = tmpErrorText;
                        }
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK(), source);
                        global::System.String tmpSkillId = source.ReadString();
                        if (tmpSkillId != null)
                        {
                            obj.SkillId = tmpSkillId;
                        }
                        continue;
                    case 4:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK(), source);
                        int tmpSkillLevel = source.ReadInt32();
                        obj.SkillLevel = tmpSkillLevel;
                        continue;
                    case 5:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK(), source);
                        byte tmpTurnType = source.ReadByte();
                        obj.TurnType = tmpTurnType;
                        continue;
                    case 6:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK(), source);
                        byte tmpTargetType = source.ReadByte();
                        obj.TargetType = tmpTargetType;
                        continue;
                    case 7:
                        {
                            if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK(), source);
                            // An existing Targets list is appended to, not cleared. Reading into
                            // an object that already holds 2 targets from a stream with 3 leaves
                            // 5.
                            global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT> tmpTargets = obj.Targets;
                            bool tmpReuseList = tmpTargets != null;
                            if (!tmpReuseList) tmpTargets = new global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT>();
                            // The field number is saved so that TryReadFieldHeader can keep
                            // consuming consecutive field-7 entries in one pass. The loop stops at
                            // the first header with a different number and leaves it for the outer
                            // loop.
                            int field = source.FieldNumber;
                            do
                            {
                                global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT newItem;
                                global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                // Each element starts from null, so it becomes a new
                                // PB_TARGET_RESULT.
                                newItem = Read((global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT)null, source);
                                global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                                tmpTargets.Add(newItem);
                            } while (source.TryReadFieldHeader(field));
                            // A newly made list is attached to obj only here; a reused list is
                            // already referenced by obj. If field-7 entries come in two separate
                            // runs, the second run finds this list on obj and appends to it.
                            if (!tmpReuseList && tmpTargets != null)
                            {
                                obj.Targets = tmpTargets;
                            }
                            continue;
                        }
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes a skill-cast request with ActorObjectId, TargetObjectId and SkillId as fields 1
        /// to 3, preceded by field 10 when the object is the derived ZSP_CAST_SKILL. The derived
        /// type's SkillLevel and Targets sit inside field 10, so their numbers, 3 and 5, are
        /// independent of the outer fields.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (obj is global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                Write((global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL)obj, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                // Classes derived from ZP_CAST_SKILL other than ZSP_CAST_SKILL throw here.
                if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL), ((object)obj).GetType());
            }
            int tmpActorObjectId = obj.ActorObjectId;
            if (tmpActorObjectId != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpActorObjectId, writer);
            }
            int tmpTargetObjectId = obj.TargetObjectId;
            if (tmpTargetObjectId != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpTargetObjectId, writer);
            }
            string tmpSkillId = obj.SkillId;
            if (tmpSkillId != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpSkillId, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads fields 1 to 3 and field 10. SkillId keeps its old value when the string read
        /// yields null. Like the other request readers, this one may return the derived
        /// ZSP_CAST_SKILL.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL Read(global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL(), source);
                        int tmpActorObjectId = source.ReadInt32();
                        obj.ActorObjectId = tmpActorObjectId;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL(), source);
                        int tmpTargetObjectId = source.ReadInt32();
                        obj.TargetObjectId = tmpTargetObjectId;
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL(), source);
                        global::System.String tmpSkillId = source.ReadString();
                        if (tmpSkillId != null)
                        {
                            obj.SkillId = tmpSkillId;
                        }
                        continue;
                    case 10:
                        // Merge is needed only when base fields preceded field 10. A ZP_CAST_SKILL
                        // instance then already exists, and it has to be replaced by the derived
                        // type while keeping those values.
                        if (obj != null && !(obj is global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL))
                        {
                            global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL tmpSubtype = new global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL();
                            global::ProtoBuf.ProtoReader.NoteObject(tmpSubtype, source);
                            obj = (global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL)global::ProtoBuf.ProtoReader.Merge(source, (global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL)obj, tmpSubtype);
                        }
                        global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL tmpSelf2 = Read((global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL)obj, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                        // Fields 1 to 3 that follow field 10 now land on the derived instance.
                        obj = tmpSelf2;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes the response part of a skill cast: return code, error text, skill level,
        /// turn-type byte, and the Targets list as repeated field 5. ZSP_CAST_SKILL has no SkillId
        /// or TargetType of its own, so its numbering differs from the basic-attack response and
        /// must match the Read below instead.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL), ((object)obj).GetType());
            int tmpReturnCode = obj.ReturnCode;
            if (tmpReturnCode != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpReturnCode, writer);
            }
            string tmpErrorText = obj.ErrorText;
            if (tmpErrorText != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpErrorText, writer);
            }
            int tmpSkillLevel = obj.SkillLevel;
            if (tmpSkillLevel != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpSkillLevel, writer);
            }
            byte tmpTurnType = obj.TurnType;
            if (tmpTurnType != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteByte(tmpTurnType, writer);
            }
            // Each element gets its own field-5 header and length-delimited body.
            if (obj.Targets != null)
            {
                global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT> tmp = obj.Targets;
                for (int i = 0; i < tmp.Count; ++i)
                {
                    global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT val = tmp[i];
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val, writer);
                    Write(val, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads the nested field-10 body of a ZP_CAST_SKILL. Case 5 gathers consecutive Targets
        /// entries, and other numbers are skipped.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL Read(global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL(), source);
                        int tmpReturnCode = source.ReadInt32();
                        obj.ReturnCode = tmpReturnCode;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL(), source);
                        global::System.String tmpErrorText = source.ReadString();
                        if (tmpErrorText != null)
                        {
                            obj.ErrorText = tmpErrorText;
                        }
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL(), source);
                        int tmpSkillLevel = source.ReadInt32();
                        obj.SkillLevel = tmpSkillLevel;
                        continue;
                    case 4:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL(), source);
                        byte tmpTurnType = source.ReadByte();
                        obj.TurnType = tmpTurnType;
                        continue;
                    case 5:
                        {
                            if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL(), source);
                            // Reading into an object that already has a Targets list grows that
                            // list in place.
                            global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT> tmpTargets = obj.Targets;
                            bool tmpReuseList = tmpTargets != null;
                            if (!tmpReuseList) tmpTargets = new global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT>();
                            int field = source.FieldNumber;
                            do
                            {
                                global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT newItem;
                                global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                // Each field-5 element is read into its own new PB_TARGET_RESULT.
                                newItem = Read((global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT)null, source);
                                global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                                tmpTargets.Add(newItem);
                            } while (source.TryReadFieldHeader(field));
                            if (!tmpReuseList && tmpTargets != null)
                            {
                                obj.Targets = tmpTargets;
                            }
                            continue;
                        }
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes a team-skill request, with TeamSkillId as field 1 and Target as field 2. When obj
        /// is the derived ZSP_CAST_TEAM_SKILL, its members are nested in field 10 first.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (obj is global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                Write((global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL)obj, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                // This exact-type check is reached only when obj is not the derived response type.
                if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL), ((object)obj).GetType());
            }
            string tmpTeamSkillId = obj.TeamSkillId;
            if (tmpTeamSkillId != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpTeamSkillId, writer);
            }
            int tmpTarget = obj.Target;
            if (tmpTarget != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpTarget, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads fields 1, 2 and 10 onto the current object and replaces it with a
        /// ZSP_CAST_TEAM_SKILL when field 10 appears. A request with TeamSkillId null and Target 0
        /// reads back as an empty instance, because neither field was written.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL Read(global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL(), source);
                        global::System.String tmpTeamSkillId = source.ReadString();
                        if (tmpTeamSkillId != null)
                        {
                            obj.TeamSkillId = tmpTeamSkillId;
                        }
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL(), source);
                        int tmpTarget = source.ReadInt32();
                        obj.Target = tmpTarget;
                        continue;
                    case 10:
                        // A ZP_CAST_TEAM_SKILL built from earlier fields 1 or 2 is carried over to
                        // the derived type through Merge before the nested body is read.
                        if (obj != null && !(obj is global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL))
                        {
                            global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL tmpSubtype = new global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL();
                            global::ProtoBuf.ProtoReader.NoteObject(tmpSubtype, source);
                            obj = (global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL)global::ProtoBuf.ProtoReader.Merge(source, (global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL)obj, tmpSubtype);
                        }
                        global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL tmpSelf2 = Read((global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL)obj, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                        obj = tmpSelf2;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes the team-skill response: return code, error text, level, the Casters id list as
        /// repeated unpacked varints in field 4, and Targets as repeated nested messages in field
        /// 5. Casters [3, 0, 7] becomes three field-4 entries including the 0, because list
        /// elements, unlike scalar properties, are written whatever their value.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL), ((object)obj).GetType());
            int tmpReturnCode = obj.ReturnCode;
            if (tmpReturnCode != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpReturnCode, writer);
            }
            string tmpErrorText = obj.ErrorText;
            if (tmpErrorText != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpErrorText, writer);
            }
            int tmpTeamSkillLevel = obj.TeamSkillLevel;
            if (tmpTeamSkillLevel != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpTeamSkillLevel, writer);
            }
            if (obj.Casters != null)
            {
                global::System.Collections.Generic.List<int> tmp = obj.Casters;
                // No packed block is written, so each caster costs its own header byte plus its
                // varint.
                for (int i = 0; i < tmp.Count; ++i)
                {
                    int val = tmp[i];
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                    global::ProtoBuf.ProtoWriter.WriteInt32(val, writer);
                }
            }
            if (obj.Targets != null)
            {
                global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT> tmp = obj.Targets;
                for (int i = 0; i < tmp.Count; ++i)
                {
                    global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT val = tmp[i];
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val, writer);
                    Write(val, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads the nested field-10 body of a ZP_CAST_TEAM_SKILL and appends to Casters and
        /// Targets lists that may already exist on obj.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL Read(global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL(), source);
                        int tmpReturnCode = source.ReadInt32();
                        obj.ReturnCode = tmpReturnCode;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL(), source);
                        global::System.String tmpErrorText = source.ReadString();
                        if (tmpErrorText != null)
                        {
                            obj.ErrorText = tmpErrorText;
                        }
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL(), source);
                        int tmpTeamSkillLevel = source.ReadInt32();
                        obj.TeamSkillLevel = tmpTeamSkillLevel;
                        continue;
                    case 4:
                        {
                            if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL(), source);
                            global::System.Collections.Generic.List<int> tmpCasters = obj.Casters;
                            bool tmpReuseList = tmpCasters != null;
                            if (!tmpReuseList) tmpCasters = new global::System.Collections.Generic.List<int>();
                            // Casters accepts two encodings: a length-delimited block of varints
                            // (packed), and separate field-4 varints as the writer above produces.
                            // For packed input the loop reads int32 values until the block is used
                            // up, so a block holding 3, 0 and 7 adds three entries.
                            if (source.WireType == global::ProtoBuf.WireType.String)
                            {
                                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                while (global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source))
                                {
                                    tmpCasters.Add(source.ReadInt32());
                                }
                                global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                            }
                            else
                            {
                                // In the unpacked form the current entry is read, then any further
                                // field-4 headers directly after it. A field-4 entry separated by
                                // other fields is handled on a later visit to this case.
                                int field = source.FieldNumber;
                                do
                                {
                                    tmpCasters.Add(source.ReadInt32());
                                } while (source.TryReadFieldHeader(field));
                            }
                            if (!tmpReuseList && tmpCasters != null)
                            {
                                obj.Casters = tmpCasters;
                            }
                            continue;
                        }
                    case 5:
                        {
                            // Targets gets the same reuse-or-create list handling as Casters, with
                            // each element read from null into a new instance.
                            if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL(),source);
                            global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT> tmpTargets = obj.Targets;
                            bool tmpReuseList = tmpTargets != null;
                            if (!tmpReuseList) tmpTargets = new global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT>();
                            int field = source.FieldNumber;
                            do
                            {
                                global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT newItem;
                                global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                newItem= Read((global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT)null, source);
                                global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                                tmpTargets.Add(newItem);
                            } while (source.TryReadFieldHeader(field));
                            if (!tmpReuseList && tmpTargets != null)
                            {
                                obj.Targets = tmpTargets;
                            }
                            continue;
                        }
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes a chat event with nine optional members as fields 1 to 9, after nesting any
        /// ZSP_CHAT_EVENT members in field 10. The three byte codes are sent as varints and the six
        /// strings as length-delimited text; null strings are omitted, but empty ones are sent.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            // Field 10 is free for the derived type because the base message stops at field 9.
            if (obj is global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                Write((global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT)obj, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT), ((object)obj).GetType());
            }
            byte tmpType = obj.Type;
            if (tmpType != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteByte(tmpType, writer);
            }
            string tmpSourceUSN = obj.SourceUSN;
            if (tmpSourceUSN != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpSourceUSN, writer);
            }
            string tmpSourceName = obj.SourceName;
            if (tmpSourceName != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpSourceName, writer);
            }
            byte tmpCharType = obj.CharType;
            if (tmpCharType != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteByte(tmpCharType, writer);
            }
            string tmpCharId = obj.CharId;
            if (tmpCharId != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpCharId, writer);
            }
            byte tmpCharGender = obj.CharGender;
            if (tmpCharGender != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteByte(tmpCharGender, writer);
            }
            string tmpMessage = obj.Message;
            if (tmpMessage != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpMessage, writer);
            }
            string tmpTargetName = obj.TargetName;
            if (tmpTargetName != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpTargetName, writer);
            }
            string tmpGuildId = obj.GuildId;
            if (tmpGuildId != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpGuildId, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads fields 1 to 9 onto the current chat event and switches to ZSP_CHAT_EVENT on field
        /// 10. String fields whose read yields null keep their previous values.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT Read(global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
                        byte tmpType = source.ReadByte();
                        obj.Type = tmpType;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
                        global::System.String tmpSourceUSN = source.ReadString();
                        if (tmpSourceUSN != null)
                        {
                            obj.SourceUSN = tmpSourceUSN;
                        }
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
                        global::System.String tmpSourceName = source.ReadString();
                        if (tmpSourceName != null)
                        {
                            obj.SourceName = tmpSourceName;
                        }
                        continue;
                    case 4:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
                        byte tmpCharType = source.ReadByte();
                        obj.CharType = tmpCharType;
                        continue;
                    case 5:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
                        global::System.String tmpCharId = source.ReadString();
                        if (tmpCharId != null)
                        {
                            obj.CharId = tmpCharId;
                        }
                        continue;
                    case 6:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
                        byte tmpCharGender = source.ReadByte();
                        obj.CharGender = tmpCharGender;
                        continue;
                    case 7:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
                        global::System.String tmpMessage = source.ReadString();
                        if (tmpMessage != null)
                        {
                            obj.Message = tmpMessage;
                        }
                        continue;
                    case 8:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
                        global::System.String tmpTargetName = source.ReadString();
                        if (tmpTargetName != null)
                        {
                            obj.TargetName = tmpTargetName;
                        }
                        continue;
                    case 9:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
                        global::System.String tmpGuildId = source.ReadString();
                        if (tmpGuildId != null)
                        {
                            obj.GuildId = tmpGuildId;
                        }
                        continue;
                    case 10:
                        // Field 10 after base fields turns the partly filled ZP_CHAT_EVENT into a
                        // ZSP_CHAT_EVENT through Merge. When field 10 comes first, as the writer
                        // above orders it, obj is still null and the branch is skipped.
                        if (obj != null && !(obj is global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT))
                        {
                            global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT tmpSubtype = new global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT();
                            global::ProtoBuf.ProtoReader.NoteObject(tmpSubtype, source);
                            obj = (global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT)global::ProtoBuf.ProtoReader.Merge(source, (global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT)obj, tmpSubtype);
                        }
                        global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT tmpSelf2= Read((global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT)obj, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                        obj = tmpSelf2;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes the single derived member, ReturnCode, as field 1 of the nested body. A return
        /// code of 0 leaves the body empty, so the parent's field 10 is written with length zero.
        /// That still makes the reader produce a ZSP_CHAT_EVENT.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT), ((object)obj).GetType());
            int tmpReturnCode = obj.ReturnCode;
            if (tmpReturnCode != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpReturnCode, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads ReturnCode from the nested body. An empty body returns the passed instance
        /// unchanged, or a new one when none was passed.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT Read(global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT(), source);
                        int tmpReturnCode = source.ReadInt32();
                        obj.ReturnCode = tmpReturnCode;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes a spawn message holding one nested PB_VECTOR location as field 1. With Loc null
        /// nothing is written and the message is empty.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN), ((object)obj).GetType());
            global::Dalsanex.Net.Protobuf.PB_VECTOR tmpLoc = obj.Loc;
            if (tmpLoc != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(tmpLoc, writer);
                Write(tmpLoc, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads the location into the existing Loc when there is one, so components absent from
        /// the stream keep their old values.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN Read(global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN(), source);
                        global::Dalsanex.Net.Protobuf.PB_VECTOR tmploc = obj.Loc;
                        global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Dalsanex.Net.Protobuf.PB_VECTOR tmpLoc= Read(tmploc, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                        // The nested Read always returns an instance, so Loc is set even from an
                        // empty sub-item.
                        if (tmpLoc != null)
                        {
                            obj.Loc = tmpLoc;
                        }
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes PingNum as field 1, preceded by field 10 when the object is the derived ZSP_PONG,
        /// whose ServiceType and ServerTime are nested there. A PingNum of 0 is not written, so a
        /// plain ping numbered 0 is an empty message.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZP_PING obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (obj is global::Dalsanex.Net.Protobuf.ZSP_PONG)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                Write((global::Dalsanex.Net.Protobuf.ZSP_PONG)obj, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZP_PING))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZP_PING), ((object)obj).GetType());
            }
            byte tmpPingNum = obj.PingNum;
            if (tmpPingNum != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteByte(tmpPingNum, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads PingNum and, on field 10, upgrades the result to ZSP_PONG. A pong therefore comes
        /// back typed as ZSP_PONG, with PingNum taken from the outer message.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZP_PING Read(global::Dalsanex.Net.Protobuf.ZP_PING obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_PING(), source);
                        byte tmpPingNum = source.ReadByte();
                        obj.PingNum = tmpPingNum;
                        continue;
                    // When field 1 came before field 10, Merge carries the PingNum already read
                    // over to the new ZSP_PONG.
                    case 10:
                        if (obj != null && !(obj is global::Dalsanex.Net.Protobuf.ZSP_PONG))
                        {
                            global::Dalsanex.Net.Protobuf.ZSP_PONG tmpSubtype = new global::Dalsanex.Net.Protobuf.ZSP_PONG();
                            global::ProtoBuf.ProtoReader.NoteObject(tmpSubtype, source);
                            obj = (global::Dalsanex.Net.Protobuf.ZP_PING)global::ProtoBuf.ProtoReader.Merge(source, (global::Dalsanex.Net.Protobuf.ZP_PING)obj, tmpSubtype);
                        }
                        global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Dalsanex.Net.Protobuf.ZSP_PONG tmpSelf2 = Read((global::Dalsanex.Net.Protobuf.ZSP_PONG)obj, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                        obj = tmpSelf2;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_PING(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_PING(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes ServiceType as a varint byte in field 1 and ServerTime as a Fixed32 float in
        /// field 2 of the nested body. A server time of 0f is left out, and the reader then keeps
        /// whatever value the instance held.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZSP_PONG obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZSP_PONG))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZSP_PONG), ((object)obj).GetType());
            byte tmpServiceType = obj.ServiceType;
            if (tmpServiceType != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteByte(tmpServiceType, writer);
            }
            float tmpServerTime = obj.ServerTime;
            if (tmpServerTime != default(float))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Fixed32, writer);
                global::ProtoBuf.ProtoWriter.WriteSingle(tmpServerTime, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads the two pong members. Either may be missing, and a missing one leaves the
        /// instance's value unchanged.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZSP_PONG Read(global::Dalsanex.Net.Protobuf.ZSP_PONG obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_PONG(), source);
                        byte tmpServiceType = source.ReadByte();
                        obj.ServiceType = tmpServiceType;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_PONG(), source);
                        float tmpServerTime = source.ReadSingle();
                        obj.ServerTime = tmpServerTime;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_PONG(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_PONG(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes NPCId as field 1, after nesting the ZSP_QUEST_NPC_HELLO members in field 10 when
        /// obj is that derived type.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (obj is global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                Write((global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO)obj, writer);
                global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
            }
            else
            {
                if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO), ((object)obj).GetType());
            }
            string tmpNPCId = obj.NPCId;
            if (tmpNPCId != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpNPCId, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads NPCId and switches to ZSP_QUEST_NPC_HELLO on field 10, using Merge when NPCId was
        /// already read and a plain nested read otherwise.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO Read(global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO(), source);
                        global::System.String tmpNPCId = source.ReadString();
                        if (tmpNPCId != null)
                        {
                            obj.NPCId = tmpNPCId;
                        }
                        continue;
                    case 10:
                        if (obj != null && !(obj is global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO))
                        {
                            global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO tmpSubtype = new global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO();
                            global::ProtoBuf.ProtoReader.NoteObject(tmpSubtype, source);
                            obj = (global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO)global::ProtoBuf.ProtoReader.Merge(source, (global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO)obj, tmpSubtype);
                        }
                        global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO tmpSelf2 = Read((global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO)obj, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                        obj = tmpSelf2;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes ReturnCode, ErrorText and NPCStatus as fields 1 to 3 of the nested body. An
        /// NPCStatus of 0 is left out, so a reader cannot tell it from an absent status.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO), ((object)obj).GetType());
            int tmpReturnCode = obj.ReturnCode;
            if (tmpReturnCode != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpReturnCode, writer);
            }
            string tmpErrorText = obj.ErrorText;
            if (tmpErrorText != null)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                global::ProtoBuf.ProtoWriter.WriteString(tmpErrorText, writer);
            }
            int tmpNPCStatus = obj.NPCStatus;
            if (tmpNPCStatus != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpNPCStatus, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads the three response members of the NPC greeting and skips any unlisted number.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO Read(global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO(), source);
                        int tmpReturnCode = source.ReadInt32();
                        obj.ReturnCode = tmpReturnCode;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO(), source);
                        global::System.String tmpErrorText = source.ReadString();
                        if (tmpErrorText != null)
                        {
                            obj.ErrorText = tmpErrorText;
                        }
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO(), source);
                        int tmpNPCStatus = source.ReadInt32();
                        obj.NPCStatus = tmpNPCStatus;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes six int32 stats as fields 1 to 6 in varint encoding, skipping any stat that is 0.
        /// Small positive values are compact: MaxHP 300 takes two value bytes. A negative stat such
        /// as Defence -1 takes ten, because int32 varints sign-extend to 64 bits.
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE), ((object)obj).GetType());
            int tmpAttack = obj.Attack;
            if (tmpAttack != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpAttack, writer);
            }
            int tmpDefence = obj.Defence;
            if (tmpDefence != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpDefence, writer);
            }
            int tmpMaxHP = obj.MaxHP;
            if (tmpMaxHP != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpMaxHP, writer);
            }
            int tmpEvade = obj.Evade;
            if (tmpEvade != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpEvade, writer);
            }
            int tmpCritical = obj.Critical;
            if (tmpCritical != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpCritical, writer);
            }
            int tmpCriticalDamage = obj.CriticalDamage;
            if (tmpCriticalDamage != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpCriticalDamage, writer);
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads the six stats independently. A stream with only field 3 sets MaxHP and leaves the
        /// other five as they were on obj.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE Read(global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE(), source);
                        int tmpAttack = source.ReadInt32();
                        obj.Attack = tmpAttack;
                        continue;
                    case 2:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE(), source);
                        int tmpDefence = source.ReadInt32();
                        obj.Defence = tmpDefence;
                        continue;
                    case 3:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE(), source);
                        int tmpMaxHP = source.ReadInt32();
                        obj.MaxHP = tmpMaxHP;
                        continue;
                    case 4:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE(), source);
                        int tmpEvade = source.ReadInt32();
                        obj.Evade = tmpEvade;
                        continue;
                    case 5:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE(), source);
                        int tmpCritical = source.ReadInt32();
                        obj.Critical = tmpCritical;
                        continue;
                    case 6:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE(), source);
                        int tmpCriticalDamage = source.ReadInt32();
                        obj.CriticalDamage = tmpCriticalDamage;
                        continue;
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE(), source);
            }
            return obj;
        }
        #endregion
        #region Write methods
        /// <summary>
        /// Writes ObjectId as field 1 and each PB_UPDATE_FIELD as a repeated nested field 2, in
        /// list order. Every element must be a non-null PB_UPDATE_FIELD of exactly that type,
        /// because the element writer checks GetType().
        /// </summary>
        private static void Write(global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS obj, global::ProtoBuf.ProtoWriter dest)
        {
            global::ProtoBuf.ProtoWriter writer = dest;
            if (((object)obj).GetType() != typeof(global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS))  global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS), ((object)obj).GetType());
            int tmpObjectId = obj.ObjectId;
            if (tmpObjectId != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(tmpObjectId, writer);
            }
            if (obj.Fields != null)
            {
                global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD> tmp = obj.Fields;
                for (int i = 0; i < tmp.Count; ++i)
                {
                    global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD val = tmp[i];
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                    global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val, writer);
                    Write(val, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token, writer);
                }
            }
        }
        #endregion
        #region Read methods
        /// <summary>
        /// Reads ObjectId and gathers consecutive field-2 entries into Fields, appending to a list
        /// that already exists on obj.
        /// </summary>
        private static global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS Read(global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS obj, global::ProtoBuf.ProtoReader source)
        {
            int num;
            while ((num = source.ReadFieldHeader()) > 0)
            {
                switch (num)
                {
                    case 1:
                        if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS(), source);
                        int tmpObjectId = source.ReadInt32();
                        obj.ObjectId = tmpObjectId;
                        continue;
                    case 2:
                        {
                            if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS(), source);
                            global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD> tmpFields = obj.Fields;
                            bool tmpReuseList = tmpFields != null;
                            if (!tmpReuseList) tmpFields = new global::System.Collections.Generic.List<global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD>();
                            // The saved number lets TryReadFieldHeader keep consuming consecutive
                            // field-2 entries in one pass.
                            int field = source.FieldNumber;
                            do
                            {
                                global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD newItem;
                                global::ProtoBuf.SubItemToken subToken2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                                newItem = Read((global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD)null, source);
                                global::ProtoBuf.ProtoReader.EndSubItem(subToken2, source);
                                tmpFields.Add(newItem);
                            } while (source.TryReadFieldHeader(field));
                            if (!tmpReuseList && tmpFields != null)
                            {
                                obj.Fields = tmpFields;
                            }
                            continue;
                        }
                }
                if (obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS(), source);
                source.SkipField();
            }
            if (obj == null)
            {
                global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS(), source);
            }
            return obj;
        }
        #endregion
        /// <summary>
        /// Maps a runtime type to the key that Serialize and Deserialize switch on, or returns -1
        /// for a type not in knownTypes. Derived response types share their base type's key:
        /// typeof(ZSP_PONG) yields 17, so serializing a pong goes through Write(ZP_PING), which
        /// nests it in field 10.
        /// </summary>
        protected override int GetKeyImpl(System.Type t)
        {
            int key;
            if (knownTypes.TryGetValue(t, out key))
                return key;

            return -1;
        }
        /// <summary>
        /// Dispatches on the key to the typed Write. A derived object passed with its base type's
        /// key is cast to the base type and handled by the base writer. A key outside 0 to 20
        /// writes nothing.
        /// </summary>
        protected override void Serialize(int key, object value, global::ProtoBuf.ProtoWriter dest)
        {
            switch (key)
            {
                // Keys 0 to 6 select the derived writers directly; each of those writes only the
                // members its type adds.
                case 0:
                    Write((global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE)value, dest);
                    break;
                case 1:
                    Write((global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK)value, dest);
                    break;
                case 2:
                    Write((global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL)value, dest);
                    break;
                case 3:
                    Write((global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL)value, dest);
                    break;
                case 4:
                    Write((global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT)value, dest);
                    break;
                case 5:
                    Write((global::Dalsanex.Net.Protobuf.ZSP_PONG)value, dest);
                    break;
                case 6:
                    Write((global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO)value, dest);
                    break;
                case 7:
                    Write((global::Dalsanex.Net.Protobuf.PB_PLAYER)value, dest);
                    break;
                case 8:
                    Write((global::Dalsanex.Net.Protobuf.PB_REQ_MOVE)value, dest);
                    break;
                case 9:
                    Write((global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT)value, dest);
                    break;
                case 10:
                    Write((global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD)value, dest);
                    break;
                case 11:
                    Write((global::Dalsanex.Net.Protobuf.PB_VECTOR)value, dest);
                    break;
                case 12:
                    Write((global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK)value, dest);
                    break;
                case 13:
                    Write((global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL)value, dest);
                    break;
                case 14:
                    Write((global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL)value, dest);
                    break;
                case 15:
                    Write((global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT)value, dest);
                    break;
                case 16:
                    Write((global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN)value, dest);
                    break;
                case 17:
                    Write((global::Dalsanex.Net.Protobuf.ZP_PING)value, dest);
                    break;
                case 18:
                    Write((global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO)value, dest);
                    break;
                case 19:
                    Write((global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE)value, dest);
                    break;
                case 20:
                    Write((global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS)value, dest);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Dispatches on the key to the typed Read and passes value as the object to merge into; a
        /// null value makes the Read build a new instance. A key outside 0 to 20 returns null
        /// without reading anything.
        /// </summary>
        protected override object Deserialize(int key, object value, global::ProtoBuf.ProtoReader source)
        {
            switch(key)
            {
                case 0: return Read((global::Dalsanex.Net.Protobuf.PB_PLAYER_MOVE)value, source);
                case 1: return Read((global::Dalsanex.Net.Protobuf.ZSP_BASIC_ATTACK)value, source);
                case 2: return Read((global::Dalsanex.Net.Protobuf.ZSP_CAST_SKILL)value, source);
                case 3: return Read((global::Dalsanex.Net.Protobuf.ZSP_CAST_TEAM_SKILL)value, source);
                case 4: return Read((global::Dalsanex.Net.Protobuf.ZSP_CHAT_EVENT)value, source);
                case 5: return Read((global::Dalsanex.Net.Protobuf.ZSP_PONG)value, source);
                case 6: return Read((global::Dalsanex.Net.Protobuf.ZSP_QUEST_NPC_HELLO)value, source);
                case 7: return Read((global::Dalsanex.Net.Protobuf.PB_PLAYER)value, source);
                case 8: return Read((global::Dalsanex.Net.Protobuf.PB_REQ_MOVE)value, source);
                case 9: return Read((global::Dalsanex.Net.Protobuf.PB_TARGET_RESULT)value, source);
                case 10: return Read((global::Dalsanex.Net.Protobuf.PB_UPDATE_FIELD)value, source);
                case 11: return Read((global::Dalsanex.Net.Protobuf.PB_VECTOR)value, source);
                case 12: return Read((global::Dalsanex.Net.Protobuf.ZP_BASIC_ATTACK)value, source);
                case 13: return Read((global::Dalsanex.Net.Protobuf.ZP_CAST_SKILL)value, source);
                case 14: return Read((global::Dalsanex.Net.Protobuf.ZP_CAST_TEAM_SKILL)value, source);
                case 15: return Read((global::Dalsanex.Net.Protobuf.ZP_CHAT_EVENT)value, source);
                case 16: return Read((global::Dalsanex.Net.Protobuf.ZP_FIELD_PLAYER_SPAWN)value, source);
                case 17: return Read((global::Dalsanex.Net.Protobuf.ZP_PING)value, source);
                case 18: return Read((global::Dalsanex.Net.Protobuf.ZP_QUEST_NPC_HELLO)value, source);
                case 19: return Read((global::Dalsanex.Net.Protobuf.ZSP_STAT_UPDATE)value, source);
                case 20: return Read((global::Dalsanex.Net.Protobuf.ZSP_UPDATE_FIELDS)value, source);
                default: return null;
            }
        }
    }
}
