/*
 * Checks that GeneratedLevelCollectionHelper.GenerateFrom gives a built-in collection's metadata
 * and ordered level list for its exact key. Any other key gives null, including an unknown floor,
 * a different letter case or the empty string.
 */
using Xunit;

public class LevelCollectionTests
{
	[Fact]
	public void BuiltInCollectionsAreFoundByTheirExactName()
	{
		LevelCollection floor2 = GeneratedLevelCollectionHelper.GenerateFrom("floor2");
		Assert.Equal("Fire in da house", floor2.name);
		Assert.Equal("2", floor2.floor);
		Assert.Equal("Retro", floor2.menuTheme);
		Assert.True(floor2.standard);
		Assert.False(floor2.lite);
		// displayName breaks the name over two lines with a newline.
		Assert.Equal("Fire in\nda house", floor2.displayName);
		Assert.Equal("100", floor2.price);
		Assert.Equal(30, floor2.levels.Count);
		Assert.Equal("B001Tobin", floor2.levels[0]);
		Assert.Equal("B030", floor2.levels[29]);
		LevelCollection lite = GeneratedLevelCollectionHelper.GenerateFrom("liteFloor1");
		Assert.True(lite.lite);
		Assert.False(lite.standard);
		Assert.Equal(15, lite.levels.Count);
		Assert.Null(GeneratedLevelCollectionHelper.GenerateFrom("floor9"));
		Assert.Null(GeneratedLevelCollectionHelper.GenerateFrom("Floor1"));
		Assert.Null(GeneratedLevelCollectionHelper.GenerateFrom(""));
	}
}
