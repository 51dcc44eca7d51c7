// Stand-in for fastJSON's JsonData, the JSON model.
namespace fastJSON
{
	public class JsonData
	{
	}
}
