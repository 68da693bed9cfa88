/*
 * Checks the game data as read after the game's first second: the seasons, series, levels and guns
 * it holds, that a level's time is read with a dot as the decimal point whatever the current
 * culture, and that going back to Main keeps the same reader as the only one in the scene.
 */
using UnityEngine;
using Xunit;

public class GameDataTests : GameTest
{
	[Fact]
	public void ReaderLoadsTheShippedDataOnceAndACopyDestroysItself()
	{
		Do("wait 1");
		GameDataReader reader = Find<GameDataReader>();
		Assert.Equal(new[] { "Spring", "Snow", "Autumn" }, reader.AllSeason.ConvertAll(s => s.Name));
		GameDataReader.Series sniper = reader.AllSeason[0].getSeriesWithID(0);
		Assert.Equal("Sniper", sniper.Name);
		GameDataReader.Levels level = sniper.getLevelsWithId(0);
		Assert.Equal(1, level.levelNo);
		Assert.Equal("T_rex", level.Special_target);
		Assert.Equal(120f, level.LevelTime);
		Assert.Equal("Hunter", level.Gun);
		Assert.Equal(2, level.T_rex);
		Assert.Equal(new[] { "Sniper", "Rifle" }, reader.AllGuns.ConvertAll(s => s.Name));
		Assert.Equal("gold", reader.AllGuns[0].listOfGuns[1].PriceType);
		// German culture uses a comma as its decimal separator, so a culture-dependent parse of
		// "90.5" would not give 90.5. The finally block puts the old culture back so that later
		// tests are not affected.
		var culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			var doc = new System.Xml.XmlDocument();
			doc.LoadXml("<Level><time>90.5</time></Level>");
			Assert.Equal(90.5f, new GameDataReader.Levels(doc.DocumentElement).LevelTime);
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }

		// Loading Main again must keep the first reader, and the scene must hold exactly one
		// object with a GameDataReader.
		Do("ButtonClickActions actionOfButton leaderboard", "Application LoadLevel Main", "wait 0.1");
		Assert.Same(reader, Find<GameDataReader>());
		Assert.Single(Engine.Scene(), g => g.GetComponent<GameDataReader>() != null);
	}
}
