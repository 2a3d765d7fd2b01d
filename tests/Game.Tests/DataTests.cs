/*
 * Encodes a server-shaped answer with MiniJSON and decodes it back, then checks how
 * DB_Present.Present converts the decoded row between number, text and missing fields.
 */
using System.Collections;
using Xunit;

namespace Game.Tests
{
	/// <summary>Server answers as the downloaders read them: MiniJSON's types and DataBaseTool's conversions.</summary>
	public class DataTests
	{
		[Fact]
		public void AServerShapedAnswerRoundTripsWithNumbersAsDoublesAndMissingOrTextFieldsConverted()
		{
			// Each field has a different type, so the checks below show which conversion Present
			// applies to each one.
			Hashtable row = new Hashtable { { "userID", 100001 }, { "rewardID", "3" }, { "arg1", 2.0 }, { "message", "hi" }, { "flag", true } };
			Hashtable answer = (Hashtable)MiniJSON.jsonDecode(MiniJSON.jsonEncode(new Hashtable { { "returnCode", 1 }, { "returnData", new ArrayList { row } } }));

			// MiniJSON encodes the integer 1 but decodes it back as the double 1.0.
			Assert.Equal(1.0, (double)answer["returnCode"]);
			Hashtable back = (Hashtable)((ArrayList)answer["returnData"])[0];
			Assert.Equal(true, back["flag"]);
			DB_Present.Present present = new DB_Present.Present(back, false);
			Assert.Equal("100001", present.userID);
			Assert.Equal(3, present.rewardID);
			Assert.Equal(2, present.arg1);
			// The row has no managementID field, and Present reads a missing number as -1.
			Assert.Equal(-1, present.managementID);
			Assert.Equal("hi", present.messaage);
			Assert.Null(present.distributionTime);
		}
	}
}
