/*
 * Carries an object id and a list of field updates, filled through AddField and converted to and
 * from protobuf bytes with protobuf-net.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ProtoBuf;


namespace Dalsanex.Net.Protobuf
{
	[ProtoContract]
	public class ZSP_UPDATE_FIELDS : PB_ABSTRACT_MSG
	{ 
		[ProtoMember(1)]
		public int ObjectId { get; set; }

		[ProtoMember(2)]
		public List<PB_UPDATE_FIELD> Fields { get; set; }

		public ZSP_UPDATE_FIELDS()
			: base()
		{
			// Starting with an empty list keeps ToString and AddField from hitting null on a
			// freshly built message.
			Fields = new List<PB_UPDATE_FIELD>();
		}

		/// <summary>
		/// Left empty, so merging another message into this one changes nothing.
		/// </summary>
		public override void MergeFrom(PB_ABSTRACT_MSG fromBase)
		{
		}

		public override byte[] Serialize()
		{
			MemoryStream stream = new MemoryStream();
			Serializer.Serialize(stream, this);
			return stream.ToArray();
		}

		public override void Deserialize(byte[] buf)
		{ 
			MemoryStream stream = new MemoryStream(buf);
			// protobuf-net appends decoded list items to the existing Fields list, so decoding
			// into an instance that already has entries keeps the old ones.
			Serializer.Merge(stream, this);
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append(String.Format("ObjectId:{0}", ObjectId));
			for (int i = 0; i < Fields.Count; ++i)
			{
				sb.Append(" ");
				sb.Append(Fields[i].ToString());
			}
			return sb.ToString();
		}

		public static void Deserialize(byte[] buf, out ZSP_UPDATE_FIELDS result)
		{
			MemoryStream stream = new MemoryStream(buf);
			result = Serializer.Deserialize<ZSP_UPDATE_FIELDS>(stream);
		}

		public void AddField(PB_UPDATE_FIELD field)
		{
			Fields.Add(field);
		}
	}
}
