// 編成画面の作業用デッキ (1編成分)
public class Deck
{
	public int id;
	public int[] UnitID = new int[8];		// ユニットID. 空きは-1
	public int[] HaveUnitID = new int[8];	// FormationData.HaveU のindex. 空きは-1
	public int[] UnitLevel = new int[8];
	public int atk;
	public int def;
	public int cost;
	public bool filled;						// 編成場所が全て埋まっているか

	/// <summary>
	/// Every slot starts empty, UnitID and HaveUnitID set to -1; UnitLevel, atk, def and cost start
	/// at 0 and filled false.
	/// </summary>
	public Deck(int id)
	{
		this.id = id;
		for (int i = 0; i < 8; i++) {
			UnitID[i] = -1;
			HaveUnitID[i] = -1;
		}
	}
}
