using fastJSON;
using Dalsanex.Net.Protobuf;

// A message from the field server: its result code and its data, or the field message it carries.
public class A2XClientMessage
{
	public int ReturnCode;
	public JsonData Data;
	public PB_ABSTRACT_MSG Packet;
}
