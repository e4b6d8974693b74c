/*
 * Checks the player's levelling against the level table that ships beside the binaries. Each test
 * builds a scene through World, then drives it with Host, which advances frames and collects any
 * exceptions thrown along the way. Expected experience values are read from the same XML rows the
 * game uses, so the tests keep working if the table changes. The tests cover a level-up earned by
 * killing an enemy, stepping through every row up to the cap, and one large experience gain that
 * passes several levels at once.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one and no scene
    /// state carries over between tests.
    /// </summary>
    public LevelTests() { Host.Reset(); }

    /// <summary>The NextEXP of each row of the level table shipped beside the binaries.</summary>
    static int[] Rows()
    {
        // The path is built from Application.dataPath, so the XML has to sit in this folder next
        // to the build the tests run against.
        string file = Path.Combine(Application.dataPath, "Resource", "Level Data", "LevelEXPData.xml");
        // The result holds one number per NextEXP element, in document order. rows[n - 1] is the
        // experience that level n needs to reach level n + 1.
        return XDocument.Load(file).Descendants("NextEXP").Select(row => int.Parse(row.Value)).ToArray();
    }

    [Fact]
    public void EnemyDeathGivesExpThatLevelsThePlayerUp()
    {
        World.Ground();
        GameObject player = World.Player(Vector3.zero);
        CharacterProperties stat = player.GetComponent<CharacterProperties>();
        player.GetComponent<DisplayLevelUpText>().textObj.tag = "LevelUpText";
        stat.dashSkill = World.Child(player, "Dash");
        stat.knockbackSkill = World.Child(player, "KnockBack");
        stat.daggerSkill = World.Child(player, "Dagger");
        stat.skillText = World.Child(player, "SkillText", false).AddComponent<TextMeshProUGUI>();
        LevelUpIconControl icon = stat.levelUpIcons.transform.GetChild(0).gameObject.AddComponent<LevelUpIconControl>();
        icon.lifeTime = 2;
        icon.transform.localPosition = new Vector3(0, 1, 0);
        // This enemy is worth 120 experience. The assertions below expect that to be at least
        // rows[0] and less than rows[0] + rows[1], so the kill lifts the player by exactly one
        // level.
        GameObject killed = World.Enemy(new Vector3(0, 0, 1), exp: 120);
        GameObject inFront = World.Enemy(new Vector3(0, 0, 2.5f));
        GameObject behind = World.Enemy(new Vector3(0, 0, -2));
        Host.Step();

        Health hp = player.GetComponent<Health>();
        Energy energy = player.GetComponent<Energy>();
        Exp exp = player.GetComponent<Exp>();
        // In these tests SetCurrentValue on Health and Energy takes the given amount off the bar.
        // Lowering both here lets the asserts show that levelling up fills them again.
        hp.SetCurrentValue(30);
        energy.SetCurrentValue(40);
        float maxHPBefore = hp.MaxValue;
        int strBefore = stat.str;
        Assert.False(stat.knockbackSkill.activeSelf);

        // An amount of 1000 is far above an enemy's health, so this one call kills it and hands
        // its experience to the player.
        killed.GetComponent<Health>().SetCurrentValue(1000);
        Host.Run(0.1f);

        Assert.True(killed.GetComponent<EnemyBrain>().Dead);
        Assert.Equal(2, stat.CurrentLevel);
        Assert.Equal(Rows()[1], stat.NextEXP);
        Assert.Equal(Rows()[1], exp.MaxValue);
        // The surplus carries over. With a first row of 100, for example, 120 experience leaves 20
        // on the level-2 bar.
        Assert.Equal(120 - Rows()[0], exp.CurrentValue);
        Assert.Equal(strBefore + stat.strIncrease, stat.str);
        Assert.True(hp.MaxValue > maxHPBefore);
        Assert.Equal(hp.MaxValue, hp.CurrentValue);
        Assert.Equal(energy.MaxValue, energy.CurrentValue);
        Assert.True(icon.gameObject.activeSelf);
        Assert.Equal(1, icon.transform.localPosition.y);
        Assert.Single(GameObject.FindGameObjectsWithTag("LevelUpText"));
        // The test expects the enemy 2.5 ahead to take damage while the one 2 behind stays at full
        // health.
        Assert.True(inFront.GetComponent<Health>().CurrentValue < inFront.GetComponent<Health>().MaxValue);
        Assert.Equal(behind.GetComponent<Health>().MaxValue, behind.GetComponent<Health>().CurrentValue);
        Assert.True(stat.dashSkill.activeSelf && stat.knockbackSkill.activeSelf);
        Assert.False(stat.daggerSkill.activeSelf);
        Assert.True(stat.skillText.gameObject.activeSelf);
        // Reaching level 2 switches on Knock Back, while Dagger stays off, and the skill prompt
        // shows this exact text.
        Assert.Equal("NEW SKILL: KNOCK BACK - PRESS W", stat.skillText.text);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LevelRisesThroughTheDataRowsAndStopsAtTheCap()
    {
        int[] rows = Rows();
        CharacterProperties stat = World.Player(Vector3.zero).GetComponent<CharacterProperties>();
        CharacterProperties enemy = World.Enemy(new Vector3(0, 0, 5)).GetComponent<CharacterProperties>();
        Host.Step();
        // The cap is the number of rows in the table, so adding a row raises MaxLevel with it.
        Assert.Equal(rows.Length, stat.MaxLevel);

        for (int level = 1; level <= rows.Length; level++)
        {
            Assert.Equal(level, stat.CurrentLevel);
            Assert.Equal(rows[level - 1], stat.NextEXP);
            // The last pass of the loop calls LevelUp while the player is already at the cap, and
            // the asserts after the loop expect that call to change nothing.
            stat.LevelUp();
        }
        Assert.Equal(rows.Length, stat.CurrentLevel);
        Assert.Equal(rows[rows.Length - 1], stat.NextEXP);

        // An enemy has no Exp bar: asking it to level up changes nothing.
        enemy.LevelUp();
        Assert.Equal(1, enemy.CurrentLevel);
        Assert.Equal(5, enemy.str);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OneLargeGainPassesSeveralLevelsAndKeepsTheSurplus()
    {
        int[] rows = Rows();
        GameObject player = World.Player(Vector3.zero);
        Host.Step();
        Exp exp = player.GetComponent<Exp>();

        // Three rows plus 7 are added in one call. The gain is spent row by row, giving level 4,
        // with rows[3] as the new bar maximum and 7 left over.
        exp.SetCurrentValue(rows[0] + rows[1] + rows[2] + 7);

        Assert.Equal(4, player.GetComponent<CharacterProperties>().CurrentLevel);
        Assert.Equal(rows[3], exp.MaxValue);
        Assert.Equal(7, exp.CurrentValue);
        Assert.Empty(Host.Exceptions);
    }
}
