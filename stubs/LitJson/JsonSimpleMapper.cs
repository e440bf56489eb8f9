// Stand-in for LitJson.JsonSimpleMapper (the game's addition to LitJson): reads JSON text into JsonData through the
// LitJson package's JsonMapper.
namespace LitJson
{
	public static class JsonSimpleMapper
	{
		public static JsonData ToObject(string json)
		{
			return JsonMapper.ToObject(json);
		}
	}
}
