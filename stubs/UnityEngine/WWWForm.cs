// Stand-in for UnityEngine.WWWForm (Unity engine): form fields sent by WWW as an
// application/x-www-form-urlencoded POST body.
using System;
using System.Collections;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly StringBuilder mBody = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (mBody.Length > 0)
			{
				mBody.Append('&');
			}
			mBody.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(mBody.ToString()); }
		}

		public Hashtable headers
		{
			get
			{
				Hashtable result = new Hashtable();
				result["Content-Type"] = "application/x-www-form-urlencoded";
				return result;
			}
		}
	}
}
