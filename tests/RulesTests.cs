/*
 * Checks small value types directly, without starting the game: asset strings parsed and written
 * back, state bit flags, dotted version comparison and integer 2D vector arithmetic.
 */
using Xunit;

public class RulesTests
{
	[Fact]
	public void AssetStructParsesSumsAndRoundTrips()
	{
		// Entries end in '#', and their fields are split on '|' with the type first; the two
		// type-1 entries add up, 100 + 50 = 150 coins.
		var a = new AssetStruct("1|100#1|50#5|2|30#9|401#10|7#");
		Assert.Equal(150, a.coins);
		Assert.Equal(new[] { 2 }, a.miniExpBuffLevel);
		Assert.Equal(new[] { 30 }, a.miniExpBuffMinutes);
		Assert.Equal(new[] { 401 }, a.cueID);
		Assert.Equal(7, a.exp);

		var b = new AssetStruct();
		b.addCoins(500); b.addCash(3); b.addBox(1); b.addActivityExpBuff(1, 60); b.addCueFrag(402); b.addTechPoint(2);
		// Writing b out and parsing it back must give the same string.
		var c = new AssetStruct(b.ToString());
		Assert.Equal(b.ToString(), c.ToString());
		Assert.Equal((500L, 3, 1, 2), (c.coins, c.cash, c.box, c.tech));
		Assert.Equal(new[] { 402 }, c.fragsCueID);
		Assert.Equal(new[] { 60 }, c.activityExpBuffMinutes);
		// an entry without its closing '#' is not read
		Assert.Equal(0, new AssetStruct("1|100").coins);
	}

	[Fact]
	public void EventmanagerStateBits()
	{
		var e = new Eventmanager();
		// 6 sets bits 2 and 4, so OnState(2) holds but OnState(3) fails because bit 1 is clear.
		e.AddState(6);
		Assert.True(e.OnState(2));
		Assert.False(e.OnState(3));
		e.RemoveState(3); // not all set: nothing changes
		Assert.True(e.OnState(6));
		e.RemoveState(2);
		Assert.True(e.OnState(4));
		Assert.False(e.OnState(2));
	}

	[Fact]
	public void VersionStructComparesNumerically()
	{
		var a = new VersionStruct { VC = "1.10.0" };
		var b = new VersionStruct { VC = "1.9.5" };
		Assert.True(a > b);
		Assert.True(b < a);
		Assert.False(a == b);
		Assert.True(a == new VersionStruct { VC = "1.10.0.7" });
		Assert.Equal("1.10.0", a.ToString());
	}

	[Fact]
	public void LVector2Arithmetic()
	{
		var a = new LVector2(3, 4);
		Assert.Equal(5, a.magnitude);
		Assert.Equal(1, LVector2.Cross(new LVector2(1, 0), new LVector2(0, 1)));
		Assert.Equal(11, a.Dot(new LVector2(1, 2)));
		// Division is per component and integer: 100/3 = 33, 100/4 = 25.
		var d = 100 / a;
		Assert.Equal((33L, 25L), (d.x, d.y));
		// (3,4)*(2,3) = (6,12) per component, then minus (1,1) gives (5,11).
		var m = a * new LVector2(2, 3) - new LVector2(1, 1);
		Assert.Equal((5L, 11L), (m.x, m.y));
	}
}
