/*
 * Stat update message holding six integer combat stats under protobuf tags 1 to 6, with
 * protobuf-net byte conversion, a field-by-field MergeFrom copy and a text form.
 */
using System.IO;
using ProtoBuf;


namespace Dalsanex.Net.Protobuf
{
	[ProtoContract]
	public class ZSP_STAT_UPDATE : PB_ABSTRACT_MSG
	{ 
		[ProtoMember(1)]
		public int Attack { get; set; }

		[ProtoMember(2)]
		public int Defence { get; set; }

		[ProtoMember(3)]
		public int MaxHP { get; set; }

		[ProtoMember(4)]
		public int Evade { get; set; }

		[ProtoMember(5)]
		public int Critical { get; set; }

		[ProtoMember(6)]
		public int CriticalDamage { get; set; }

		public ZSP_STAT_UPDATE()
			: base()
		{
		}

		/// <summary>
		/// Copies all six stats from the other message, overwriting every value here even when the
		/// source holds zero.
		/// </summary>
		public override void MergeFrom(PB_ABSTRACT_MSG fromBase)
		{
			// A source that is not a ZSP_STAT_UPDATE makes this cast return null, and the next
			// line then throws NullReferenceException.
			var from = fromBase as ZSP_STAT_UPDATE;
			Attack = from.Attack;
			Defence = from.Defence;
			MaxHP = from.MaxHP;
			Evade = from.Evade;
			Critical = from.Critical;
			CriticalDamage = from.CriticalDamage;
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

		public override string ToString()
		{
			return string.Format("Attack={0} Defence={1} MaxHP={2} Evade={3} Critical={4} CriticalDamage={5}",
				Attack, Defence, MaxHP, Evade, Critical, CriticalDamage);
		}

		public static void Deserialize(byte[] buf, out ZSP_STAT_UPDATE result)
		{
			MemoryStream stream = new MemoryStream(buf);
			result = Serializer.Deserialize<ZSP_STAT_UPDATE>(stream);
		}

	}
}
