/*
 * Builds JSON text by string concatenation and reads values back from LitJson JsonData. Subclasses
 * return their members from GetJsonBody as comma-separated "name":value text without braces, and
 * fill themselves in ReadJson. The AddAttr, AddArrayAttr and AddObjAttr helpers each take the text
 * built so far and append one more member, so their calls are chained and AddObjMark wraps the
 * finished list. The Read helpers go the other way: they parse a named member, or the data itself
 * when the name is empty, and fall back to a default when the value is null.
 */
using UnityEngine;
using LitJson;

public abstract class AbsJsonObject
{
	/// <summary>
	/// Returns member text without surrounding braces. AddAttr(object) and AddObjMark add the
	/// braces, while GetArrayString inserts the text as it is.
	/// </summary>
	public virtual string GetJsonBody()
	{
		return string.Empty;
	}
	public virtual void ReadJson(JsonData aData){}

	public static string AddObjMark(string aBody)
	{
		return "{" + aBody + "}";
	}
	
	public static string AddObjMark(string aBody, string aName)
	{
		return "{\"" + aName + "\":" + aBody + "}";
	}

	public static string AddArrayMark(string aBody)
	{
		return "[" + aBody + "]";
	}

	public static string AddAttr(string aBody, string aName, bool aParam)
	{
		// An empty body means this is the first member, so no leading comma is written. For
		// example, ("", "on", true) gives "on":true, and ("\"a\":1", "on", false) gives
		// "a":1,"on":false. bool.ToString gives True or False, hence the ToLower.
		if(string.IsNullOrEmpty(aBody))
		{
			return "\"" + aName + "\":" + aParam.ToString().ToLower();
		}
		return aBody + ",\"" + aName + "\":" + aParam.ToString().ToLower();
	}
	
	public static string AddAttr(string aBody, string aName, int aParam)
	{
		if(string.IsNullOrEmpty(aBody))
		{
			return "\"" + aName + "\":" + aParam.ToString();
		}
		return aBody + ",\"" + aName + "\":"  + aParam.ToString();
	}

	public static string AddAttr(string aBody, string aName, float aParam)
	{
		if(string.IsNullOrEmpty(aBody))
		{
			return "\"" + aName + "\":" + aParam.ToString();
		}
		return aBody + ",\"" + aName + "\":"  + aParam.ToString();
	}

	public static string AddAttr(string aBody, string aName, long aParam)
	{
		if(string.IsNullOrEmpty(aBody))
		{
			return "\"" + aName + "\":" + aParam.ToString();
		}
		return aBody + ",\"" + aName + "\":"  + aParam.ToString();
	}

	public static string AddAttr(string aBody, string aName, string aParam)
	{
		// A null string is written as the JSON literal null rather than as quoted text.
		if(aParam == null)
		{
			if(string.IsNullOrEmpty(aBody))
			{
				return "\"" + aName + "\":null";
			}
			return aBody + ",\"" + aName + "\":null";
		}
		if(string.IsNullOrEmpty(aBody))
		{
			// Backslashes are doubled before quotes are escaped; in the other order, the backslash
			// added before each quote would itself be doubled. Example: a"b\ becomes "a\"b\\".
			return "\"" + aName + "\":\"" + aParam.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}
		return aBody + ",\"" + aName + "\":\"" +aParam.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
	}

	public static string AddArrayAttr(string aBody, string aName, int[] aParam)
	{
		// Boxes each element into an object array so that GetArrayString's type tests can format
		// it.
		object[] os = new object[aParam.Length];
		for(int i=0; i<aParam.Length; ++i)
		{
			os[i] = aParam[i];
		}
		return AddArrayAttr(aBody, aName, os);
	}

	public static string AddArrayAttr(string aBody, string aName, long[] aParam)
	{
		object[] os = new object[aParam.Length];
		for(int i=0; i<aParam.Length; ++i)
		{
			os[i] = aParam[i];
		}
		return AddArrayAttr(aBody, aName, os);
	}
	
	public static string AddArrayAttr(string aBody, string aName, float[] aParam)
	{
		object[] os = new object[aParam.Length];
		for(int i=0; i<aParam.Length; ++i)
		{
			os[i] = aParam[i];
		}
		return AddArrayAttr(aBody, aName, os);
	}
	
	public static string AddArrayAttr(string aBody, string aName, bool[] aParam)
	{
		object[] os = new object[aParam.Length];
		for(int i=0; i<aParam.Length; ++i)
		{
			os[i] = aParam[i];
		}
		return AddArrayAttr(aBody, aName, os);
	}
	
	public static string AddArrayAttr(string aBody, string aName, object[] aParam)
	{
		// GetArrayString yields "null" for a null array, which is written without brackets. Any
		// other array is bracketed, even an empty one, which gives [].
		string param = GetArrayString(aParam);
		if(aParam == null)
		{
			if(string.IsNullOrEmpty(aBody))
			{
				if(aName != null)
				{
					return "\"" + aName + "\":" + param;
				}
				return param;
			}
			return aBody + ",\"" + aName + "\":" + param;
		}
		if(string.IsNullOrEmpty(aBody))
		{
			if(aName != null)
			{
				return "\"" + aName + "\":" + AddArrayMark(param);
			}
			return AddArrayMark(param);
		}
		return aBody + ",\"" + aName + "\":" + AddArrayMark(param);
	}

	/// <summary>
	/// Joins elements with commas but adds no outer brackets; for example, {1, "x", true, null}
	/// gives 1,"x",true,null. Nested arrays are formatted recursively and bracketed, and an empty
	/// array gives an empty string.
	/// </summary>
	public static string GetArrayString(object[] aParam)
	{
		string param = string.Empty;
		if(aParam == null)
		{
			param = "null";
		}
		else if(aParam.Length == 0)
		{
			param = string.Empty;
		}
		else 
		{
			for(int j=0; j<aParam.Length; j++)
			{
				if(aParam[j] == null)
				{
					param = param + "null";
				}
				else if(aParam[j] is int)
				{
					param = param + ((int)aParam[j]).ToString();
				}
				else if(aParam[j] is bool)
				{
					param = param + ((bool)aParam[j]).ToString().ToLower();
				}
				else if(aParam[j] is float)
				{
					param = param + ((float)aParam[j]).ToString();
				}
				else if(aParam[j] is long)
				{
					param = param + ((long)aParam[j]).ToString();
				}
				else if(aParam[j] is string)
				{
					param = param + "\"" + ((string) aParam[j]).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
				}
				else if(aParam[j] is AbsJsonObject)
				{
					// An AbsJsonObject element contributes its body text as returned, with no
					// braces added here.
					param = param + ((AbsJsonObject)aParam[j]).GetJsonBody();
				}
				else if(aParam[j] is System.Array)
				{
					System.Array currArray = (System.Array) aParam[j];
					// Copies the nested array into an object[] through GetValue, which boxes
					// value-type elements, so int[] and string[] can both recurse.
					object[] currParam = new object[currArray.Length];
					for(int i=0; i<currParam.Length; ++i)
					{
						currParam[i] = currArray.GetValue(i);
					}
					param = param + AbsJsonObject.AddArrayMark(GetArrayString(currParam));
				}
				else
				{
					param = param + aParam[j].ToString();
				}
				
				if(j < aParam.Length -1)
				{
					param = param + ",";
				}
			}
		}
		
		return param;
	}
	
	/// <summary>
	/// Non-null values are wrapped in braces: an AbsJsonObject around its GetJsonBody text,
	/// anything else around its ToString text. Null becomes the literal null.
	/// </summary>
	public static string AddAttr(string aBody, string aName, object aParam)
	{
		string param = string.Empty;
		Debug.Log(" ao:" + aParam);

		if(aParam != null)
		{
			if(aParam is AbsJsonObject)
			{
				param = AddObjMark(((AbsJsonObject)aParam).GetJsonBody());
			}
			else 
			{
				param = AddObjMark(aParam.ToString());
			}
		}
		else 
		{
			param = "null";
		}
		Debug.Log(" ao:" + param);

		if(string.IsNullOrEmpty(aBody))
		{
			return "\"" + aName + "\":" + param;
		}
		else 
		{
			return aBody + ",\"" + aName + "\":" +param;
		}
	}

	public static string AddObjAttr(string aBody, string aName, string aParam)
	{
		// Null and empty member text both end up as null, so an object with no members is written
		// as "name":null rather than {}.
		if(string.IsNullOrEmpty(aParam))
		{
			aParam = "null";
		}
		// aParam is member text; the braces are added here, and a null stays null.
		aParam = aParam == "null" ? aParam : AddObjMark(aParam);
		if(string.IsNullOrEmpty(aBody))
		{
			return "\"" + aName + "\":" + aParam;
		}
		return aBody + ",\"" + aName + "\":" + aParam;
	}
	
	public static bool ReadBool(string aName, JsonData aData)
	{
		// An empty name reads aData itself, which is how ReadArray reads each element. Otherwise
		// the named member is read, and the result is false when aData or that member is null.
		// bool.Parse throws when the text is not a boolean.
		if(string.IsNullOrEmpty(aName) && aData != null)
		{
			return bool.Parse(aData.ToString());
		}
		if(aData != null && aData[aName] != null)
		{
			return bool.Parse(aData[aName].ToString());
		}
		return false;
	}
	
	public static byte ReadByte(string aName, JsonData aData)
	{
		if(string.IsNullOrEmpty(aName) && aData != null)
		{
			return byte.Parse(aData.ToString());
		}
		if(aData != null && aData[aName] != null)
		{
			return byte.Parse(aData[aName].ToString());
		}
		return 0;
	}
	
	/// <summary>
	/// Falls back to tD, which is -1 unless given, when aData or the member is null. int.Parse
	/// throws on text such as 1.5.
	/// </summary>
	public static int ReadInt(string aName, JsonData aData, int tD = -1)
	{
		if(string.IsNullOrEmpty(aName) && aData != null)
		{
			return int.Parse(aData.ToString());
		}
		if(aData != null && aData[aName] != null)
		{
			return int.Parse(aData[aName].ToString());
		}
		return tD;
	}
	
	public static float ReadFloat(string aName, JsonData aData, float tD = -1.0f)
	{
		if(string.IsNullOrEmpty(aName) && aData != null)
		{
			return float.Parse(aData.ToString());
		}
		if(aData != null && aData[aName] != null)
		{
			return float.Parse(aData[aName].ToString());
		}
		return tD;
	}

	public static long ReadLong(string aName, JsonData aData, long tD = -1)
	{
		if(string.IsNullOrEmpty(aName) && aData != null)
		{
			return long.Parse(aData.ToString());
		}
		if(aData != null && aData[aName] != null)
		{
			return long.Parse(aData[aName].ToString());
		}
		return tD;
	}
	
	/// <summary>
	/// Returns the value's text form, so numbers and booleans are accepted too. tD, null by
	/// default, covers a null aData or member.
	/// </summary>
	public static string ReadString(string aName, JsonData aData, string tD = null)
	{
		if(string.IsNullOrEmpty(aName) && aData != null)
		{
			return aData.ToString();
		}
		if(aData != null && aData[aName] != null)
		{
			return aData[aName].ToString();
		}
		return tD;
	}

	/// <summary>
	/// T must be an array type such as float[], because its element type sizes and types the new
	/// array. Returns null when there is no data. Each element is read with the matching Read
	/// helper or vector parser; an element type none of them covers keeps its default value.
	/// Example: ReadArray&lt;int[]&gt;("ids", data) with ids [4,7] yields {4, 7}.
	/// </summary>
	public static T ReadArray<T>(string aName, JsonData aData)
	{
		JsonData pd = null;
		object o = null;
		if(string.IsNullOrEmpty(aName) && aData != null)
		{
			pd = aData;
		}
		else if(aData != null && aData[aName] != null)
		{
			pd = aData[aName];
		}
		else 
		{
			return (T)o;
		}

		o = System.Array.CreateInstance(typeof(T).GetElementType(), pd.Count);
		for(int p=0; p<pd.Count; p++)
		{
			JsonData pd2 = pd[p];
			if(typeof(T).GetElementType().Equals(typeof(bool)))
			{
				((System.Array)o).SetValue(AbsJsonObject.ReadBool(null, pd2), p);
			}
			else if(typeof(T).GetElementType().Equals(typeof(int)))
			{
				((System.Array)o).SetValue(AbsJsonObject.ReadInt(null, pd2), p);
			}
			else if(typeof(T).GetElementType().Equals(typeof(long)))
			{
				((System.Array)o).SetValue(AbsJsonObject.ReadLong(null, pd2), p);
			}
			else if(typeof(T).GetElementType().Equals(typeof(float)))
			{
				((System.Array)o).SetValue(AbsJsonObject.ReadFloat(null, pd2), p);
			}
			else if(typeof(T).GetElementType().Equals(typeof(string)))
			{
				((System.Array)o).SetValue(AbsJsonObject.ReadString(null, pd2), p);
			}
			else if(typeof(T).GetElementType().Equals(typeof(Vector2)))
			{
				((System.Array)o).SetValue(AbsJsonObject.ParseVector2(pd2), p);
			}
			else if(typeof(T).GetElementType().Equals(typeof(Vector3)))
			{
				((System.Array)o).SetValue(AbsJsonObject.ParseVector3(pd2), p);
			}
		}
		return (T)o;
	}

	/// <summary>
	/// Expects an array of at least three numbers, such as [1,2,3]; a null aData gives the zero
	/// vector.
	/// </summary>
	public static Vector3 ParseVector3(JsonData aData)
	{
		if(aData != null)
		{
			float[] fs = AbsJsonObject.ReadArray<float[]>(null, aData);
			return new Vector3(fs[0], fs[1], fs[2]);
		}
		else 
		{
			return new Vector3();
		}
	}

	public static Vector2 ParseVector2(JsonData aData)
	{
		if(aData != null)
		{
			float[] fs = AbsJsonObject.ReadArray<float[]>(null, aData);
			return new Vector2(fs[0], fs[1]);
		}
		else 
		{
			return new Vector2();
		}
	}

	public static bool IsObject(JsonData aData)
	{
		// True only for a non-null JSON object whose text is not null.
		if(aData == null || aData.IsObject == false || string.Compare(aData.ToString(), "null",true) == 0)
		{
			return false;
		}
		return true;
	}
}
