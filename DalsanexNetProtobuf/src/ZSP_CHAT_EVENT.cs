/*
 * Chat event message extended with a ReturnCode, converted to and from protobuf bytes through
 * protobuf-net using an in-memory stream.
 */
using System.IO;
using ProtoBuf;


namespace Dalsanex.Net.Protobuf
{
	[ProtoContract]
	public class ZSP_CHAT_EVENT : ZP_CHAT_EVENT
	{ 
		[ProtoMember(1)]
		public int ReturnCode
		{
			get;
			set;
		}

		public ZSP_CHAT_EVENT()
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
			// Merge overlays decoded values onto this existing instance, so members absent from
			// the buffer keep their current values.
			Serializer.Merge(stream, this);
		}

		public static void Deserialize(byte[] buf, out ZSP_CHAT_EVENT result)
		{
			MemoryStream stream = new MemoryStream(buf);
			result = Serializer.Deserialize<ZSP_CHAT_EVENT>(stream);
		}
	}
}
