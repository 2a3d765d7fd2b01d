// Stands in for the Jalsato SDK's user: the signed-in user the plug-in answers as JSON.
using System.Collections;

namespace Jalsato
{
	public class User
	{
		public enum UserGrade { UserGrade0, UserGrade1 }

		public string id;
		public string userName;

		/// <summary>The user in the plug-in's JSON, or null when there is none.</summary>
		public static User Deserialize(string json)
		{
			Hashtable table = MiniJSON.jsonDecode(json) as Hashtable;
			if (table == null) return null;
			return new User { id = table["id"] as string, userName = table["userName"] as string };
		}
	}
}
