/// <summary>
/// Shared static slots for two source unit IDs and one result ID.
/// </summary>
public static class UnitEvolutionTmp
{
    public static int beforeUnitID0 = 0;
    public static int beforeUnitID1 = 0;
    public static int afterUnitID = 0;
}
