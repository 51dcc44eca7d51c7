/*
 * NPC hello response that adds a return code, error text and NPC status, with protobuf-net byte
 * conversion and a one-line text form.
 */
using System;
using System.Text;
using System.IO;
using ProtoBuf;
namespace Dalsanex.Net.Protobuf
{
	[ProtoContract]
	public class ZSP_QUEST_NPC_HELLO : ZP_QUEST_NPC_HELLO
	{ 
		[ProtoMember(1)]
		public int ReturnCode { get; set; }
		[ProtoMember(2)]
		public string ErrorText { get; set; }
		[ProtoMember(3)]
		public int NPCStatus { get; set; }

		public ZSP_QUEST_NPC_HELLO()
			: base()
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
			Serializer.Merge(stream, this);
		}

		public static void Deserialize(byte[] buf, out ZSP_QUEST_NPC_HELLO result)
		{
			MemoryStream stream = new MemoryStream(buf);
			result = Serializer.Deserialize<ZSP_QUEST_NPC_HELLO>(stream);
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			// Prefixes the base text; for example ReturnCode=0, ErrorText "ok" and NPCStatus=2
			// give "<base> ReturnCode=0(ok) NPCStatus=2", and a null ErrorText prints as empty
			// parentheses.
			sb.Append(String.Format("{0} ReturnCode={1}({2}) NPCStatus={3}", 
				base.ToString(), ReturnCode, ErrorText, NPCStatus));
			return sb.ToString();
		}
	}
}
