using fastJSON;

// A message from the field server: its result code and its data.
public class A2XClientMessage
{
	public int ReturnCode;
	public JsonData Data;
}
