/*
 * Pong reply carrying a service type byte and a server time, encoded and decoded with protobuf-net
 * the same way as the other messages.
 */
using System.IO;
using ProtoBuf;


namespace Dalsanex.Net.Protobuf
{
	[ProtoContract]
	public class ZSP_PONG : ZP_PING
	{ 
		[ProtoMember(1)]
		public byte ServiceType { get; set; }

		[ProtoMember(2)]
		public float ServerTime { get; set; }

		public ZSP_PONG()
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

		public static void Deserialize(byte[] buf, out ZSP_PONG result)
		{
			MemoryStream stream = new MemoryStream(buf);
			// Unlike the instance Deserialize, this builds a fresh ZSP_PONG from the bytes rather
			// than merging into an existing object.
			result = Serializer.Deserialize<ZSP_PONG>(stream);
		}
	}
}
