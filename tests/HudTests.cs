/*
 * Checks the HUD bars, level label, stats panel and floating pop-up texts against a player made by
 * World.Player, whose Health, Energy, Exp and CharacterProperties the displays read. Helpers build
 * each display as a child object with a TextMeshPro label. Tests change values through
 * SetCurrentValue and advance frames with Host.Run or Host.Step. They then read back text,
 * positions, colors and animation play counts. Pop-ups are cloned from tagged templates, and
 * Spawned finds the live clones by tag while templates under an inactive holder stay out of the
 * results.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    readonly GameObject player;
    readonly CharacterProperties stat;

    public HudTests()
    {
        // Host is reset before World.Player so the player is built in a cleared host for every
        // test.
        Host.Reset();
        player = World.Player(Vector3.zero);
        stat = player.GetComponent<CharacterProperties>();
    }

    static TextMeshProUGUI Label(GameObject parent, string name)
    {
        return World.Child(parent, name).AddComponent<TextMeshProUGUI>();
    }

    static T Bar<T>(GameObject hud, string name) where T : BarUpdater
    {
        GameObject bar = World.Child(hud, name);
        bar.AddComponent<Slider>();
        T updater = bar.AddComponent<T>();
        // Bars sit under the inactive HUD and start when it is activated; with a 0.5 s update
        // interval the tests run 0.6 s before reading a bar.
        updater.updateRate = 0.5f;
        updater.text = Label(bar, "Text");
        return updater;
    }

    static T Line<T>(GameObject panel) where T : DisplayStat
    {
        // Naming the child after its type lets Shown find each line as "StatsPanel/" plus the type
        // name; the green bonus color appears in the text as <color=#00FF00>.
        T line = World.Child(panel, typeof(T).Name).AddComponent<T>();
        line.text = line.gameObject.AddComponent<TextMeshProUGUI>();
        line.bonusAmountColor = Color.green;
        return line;
    }

    /// <summary>A prefab asset that comes out active: a template kept under an inactive holder.</summary>
    static GameObject PopUpPrefab(string tag)
    {
        // The name and tag are both the given string, and Spawned searches by that tag.
        GameObject template = World.Prefab(tag, tag);
        template.AddComponent<TextMeshPro>();
        template.AddComponent<Animation>();
        return template;
    }

    /// <summary>The HP panel over a character's head, as SludgeControl finds it ("Canvas/HPPanel").</summary>
    static T HeadPanel<T>(GameObject character, GameObject textPrefab) where T : DisplayPopUpText
    {
        // The panel stays inactive while its fields are set; its local offset (0,2,0) plus
        // startPosition (0,0.5,0) puts a pop-up for a character at (0,0,3) at (0,2.5,3).
        GameObject panel = World.Child(World.Child(character, "Canvas"), "HPPanel", false);
        panel.transform.localPosition = new Vector3(0, 2, 0);
        T display = panel.AddComponent<T>();
        display.character = character;
        display.textObj = textPrefab;
        display.startPosition = new Vector3(0, 0.5f, 0);
        panel.SetActive(true);
        return display;
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so templates under an inactive holder
    /// are not counted.
    /// </summary>
    static GameObject[] Spawned(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

    [Fact]
    public void HudAndStatsPanelFollowThePlayer()
    {
        Health health = player.GetComponent<Health>();
        Energy energy = player.GetComponent<Energy>();
        Exp exp = player.GetComponent<Exp>();
        GameObject hud = World.Child(null, "HUD", false);
        Bar<HPUpdater>(hud, "HPBar").barInfo = health;
        Bar<EnergyUpdater>(hud, "EnergyBar").barInfo = energy;
        Bar<XPUpdater>(hud, "XPBar").barInfo = exp;
        Label(hud, "Level").gameObject.AddComponent<LevelUpdater>().stat = stat;
        GameObject panel = World.Child(hud, "StatsPanel");
        Line<DisplayStrStat>(panel).stat = stat;
        Line<DisplayDexStat>(panel).stat = stat;
        Line<DisplayVitStat>(panel).stat = stat;
        Line<DisplayLVLStat>(panel).stat = stat;
        Line<DisplayArmorStat>(panel).stat = stat;
        Line<DisplayCDRStat>(panel).stat = stat;
        Line<DisplayCritChanceStat>(panel).stat = stat;
        Line<DisplayCritDmg>(panel).stat = stat;
        Line<DisplayAllResStat>(panel).stat = stat;
        Line<DisplayDodgeChanceStat>(panel).stat = stat;
        DisplayDamageStat damage = Line<DisplayDamageStat>(panel);
        damage.stat = stat;
        damage.weaponDmg = player.GetComponent<EquipmentControl>();
        DisplayHPStat maxHP = Line<DisplayHPStat>(panel);
        maxHP.stat = stat;
        maxHP.barInfo = health;
        Line<DisplayEnergyStat>(panel).barInfo = energy;
        DisplayEXPStat toNext = Line<DisplayEXPStat>(panel);
        toNext.stat = stat;
        toNext.exp = exp;
        hud.SetActive(true);
        // 0.6 s passes the 0.5 s interval, so every bar has refreshed at least once before the
        // reads.
        Host.Run(0.6f);

        string Shown(string path) { return hud.transform.Find(path).GetComponent<TMP_Text>().text; }
        Assert.Equal("90/90", Shown("HPBar/Text"));
        Assert.Equal(90, hud.transform.Find("HPBar").GetComponent<Slider>().value);
        Assert.Equal("100/100", Shown("EnergyBar/Text"));
        Assert.Equal("0/100", Shown("XPBar/Text"));
        Assert.Equal("1", Shown("Level"));
        Assert.Equal("STRENGTH: 10", Shown("StatsPanel/DisplayStrStat"));
        Assert.Equal("DEXTERITY: 5", Shown("StatsPanel/DisplayDexStat"));
        Assert.Equal("VITALITY: 5<color=#00FF00> (+0)", Shown("StatsPanel/DisplayVitStat"));
        Assert.Equal("LEVEL: 1", Shown("StatsPanel/DisplayLVLStat"));
        Assert.Equal("ARMOR: 10<color=#00FF00> (+0)", Shown("StatsPanel/DisplayArmorStat"));
        Assert.Equal("CDR: 0%", Shown("StatsPanel/DisplayCDRStat"));
        Assert.Equal("CRITICAL CHANCE: 20% <color=#00FF00> (+0%)", Shown("StatsPanel/DisplayCritChanceStat"));
        Assert.Equal("CRITICAL DAMAGE: 150% <color=#00FF00> (+0%)", Shown("StatsPanel/DisplayCritDmg"));
        Assert.Equal("ALL RESISTANCES: 0.5%", Shown("StatsPanel/DisplayAllResStat"));
        Assert.Equal("DODGE CHANCE: 0.5%", Shown("StatsPanel/DisplayDodgeChanceStat"));
        Assert.Equal("DAMAGE: " + stat.GetCurrentCombineDmg() + "<color=#00FF00>(+0)", Shown("StatsPanel/DisplayDamageStat"));
        Assert.Equal("MAX HP: 90<color=#00FF00> (+51)", Shown("StatsPanel/DisplayHPStat"));
        Assert.Equal("MAX ENERGY: 100", Shown("StatsPanel/DisplayEnergyStat"));
        Assert.Equal("EXP TO NEXT LEVEL: 100", Shown("StatsPanel/DisplayEXPStat"));

        // For Health the value is taken off, so 12.5 from 90 shows 77.5/90; Energy drops by 30 to
        // 70, while Exp gains 40.
        health.SetCurrentValue(12.5f);
        energy.SetCurrentValue(30);
        exp.SetCurrentValue(40);
        Host.Run(0.6f);
        Assert.Equal("77.5/90", Shown("HPBar/Text"));
        Assert.Equal("70/100", Shown("EnergyBar/Text"));
        Assert.Equal("40/100", Shown("XPBar/Text"));
        Assert.Equal("EXP TO NEXT LEVEL: 60", Shown("StatsPanel/DisplayEXPStat"));

        // 40 plus 60 reaches the 100 needed: level becomes 2, strength goes from 10 to 11, health
        // refills and the next level needs 150 from nothing.
        exp.SetCurrentValue(60);
        Host.Run(0.6f);
        Assert.Equal("2", Shown("Level"));
        Assert.Equal("LEVEL: 2", Shown("StatsPanel/DisplayLVLStat"));
        Assert.Equal("STRENGTH: 11", Shown("StatsPanel/DisplayStrStat"));
        Assert.Equal(health.MaxValue + "/" + health.MaxValue, Shown("HPBar/Text"));
        Assert.Equal("EXP TO NEXT LEVEL: 150", Shown("StatsPanel/DisplayEXPStat"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FloatingTextsRiseFadeAndGo()
    {
        GameObject enemy = World.Enemy(new Vector3(0, 0, 3));
        GameObject dmgText = PopUpPrefab("DmgText");
        DmgTextControl dmgControl = dmgText.AddComponent<DmgTextControl>();
        // The damage text is set to rise 2 units per second and to start fading after 1 s.
        dmgControl.lifeTime = 1;
        dmgControl.speed = 2;
        HeadPanel<DisplayDmgText>(enemy, dmgText);
        GameObject expText = PopUpPrefab("EXPText");
        EXPTextControl expControl = expText.AddComponent<EXPTextControl>();
        expControl.lifeTime = 1;
        expControl.speed = 1;
        HeadPanel<DisplayEXPText>(player, expText);
        DisplayLevelUpText levelUp = player.GetComponent<DisplayLevelUpText>();
        // The audio template is tagged and kept under the inactive "Assets" holder, so only the
        // copy spawned on level-up is found.
        levelUp.levelUpAudio = World.Child(World.Prefab("Assets"), "LevelUpAudio");
        levelUp.levelUpAudio.tag = "LevelUpAudio";
        levelUp.textObj = PopUpPrefab("LevelUpText");
        levelUp.startPosition = new Vector3(0, 2, 0);
        LevelUpTextControl levelUpControl = levelUp.textObj.AddComponent<LevelUpTextControl>();
        levelUpControl.lifeTime = 1;
        levelUpControl.speed = 1;
        Host.Step();

        // The pop-up shows the amount to one decimal, 12.46 as "12.5", at (0,2.5,3) above the
        // enemy.
        enemy.GetComponent<Health>().SetCurrentValue(12.46f);
        Host.Step();
        GameObject dmg = Assert.Single(Spawned("DmgText"));
        Assert.Equal("12.5", dmg.GetComponent<TextMeshPro>().text);
        Assert.Equal(new Vector3(0, 2.5f, 3), dmg.transform.position);
        Host.Run(0.5f);
        // Half a second at speed 2 lifts it from 2.5 to 3.5.
        Assert.Equal(3.5f, dmg.transform.position.y, 1);
        // No fade plays before the 1 s lifetime; after 1.1 s the Animation has played.
        Assert.Equal(0, Host.PlayCount(dmg.GetComponent<Animation>()));
        Host.Run(0.6f);
        Assert.True(Host.PlayCount(dmg.GetComponent<Animation>()) > 0);
        // The FadeEnd event is expected to remove the clone; Destroy takes effect at the end of a
        // frame, hence the Step before checking.
        Host.AnimationEvent(dmg, "FadeEnd");
        Host.Step();
        Assert.Empty(Spawned("DmgText"));

        player.GetComponent<Exp>().SetCurrentValue(40);
        Host.Step();
        GameObject gained = Assert.Single(Spawned("EXPText"));
        Assert.Equal("EXP 40", gained.GetComponent<TextMeshPro>().text);
        Host.Run(1.1f);
        Assert.True(Host.PlayCount(gained.GetComponent<Animation>()) > 0);
        Host.AnimationEvent(gained, "FadeEnd");

        // Reaching level 2 spawns one audio object and one level-up text at y 2 (player origin
        // plus startPosition); at speed 1 it is near 3.1 after 1.1 s.
        player.GetComponent<Exp>().SetCurrentValue(60);
        Host.Step();
        Assert.Single(Spawned("LevelUpAudio"));
        GameObject level = Assert.Single(Spawned("LevelUpText"));
        Assert.Equal(2, level.transform.position.y, 1);
        Host.Run(1.1f);
        Assert.Equal(3.1f, level.transform.position.y, 1);
        Assert.True(Host.PlayCount(level.GetComponent<Animation>()) > 0);
        Host.AnimationEvent(level, "FadeEnd");
        Host.Step();
        Assert.Empty(Spawned("EXPText").Concat(Spawned("LevelUpText")));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EXPTextShowsEachGainAfterALevelUp()
    {
        GameObject expText = PopUpPrefab("EXPText");
        expText.AddComponent<EXPTextControl>().lifeTime = 5;
        HeadPanel<DisplayEXPText>(player, expText);
        Exp exp = player.GetComponent<Exp>();
        Host.Step();

        // 70 / 100, then 45 more levels up to 15 / 150; the later kills show 50 and 40.
        foreach (float gain in new[] { 70f, 45f, 50f, 40f })
        {
            exp.SetCurrentValue(gain);
            Host.Step();
        }
        // 70 plus 45 crosses 100 and leaves 15 of 150, and 15 + 50 + 40 gives 105. The 45 gain
        // that levels up shows no EXP text, so three remain alive under the 5 s lifetime; they are
        // sorted so the check does not depend on search order.
        Assert.Equal(105, exp.CurrentValue);
        Assert.Equal(new[] { "EXP 40", "EXP 50", "EXP 70" }, Spawned("EXPText").Select(text => text.GetComponent<TextMeshPro>().text).OrderBy(text => text));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DamageTextIsOrangeOnlyForCritsAndHealingShowsNone()
    {
        GameObject enemy = World.Enemy(new Vector3(0, 0, 3));
        Health health = enemy.GetComponent<Health>();
        GameObject dmgText = PopUpPrefab("DmgText");
        // A 5 s lifetime keeps each text alive, so later hits add to the count.
        dmgText.AddComponent<DmgTextControl>().lifeTime = 5;
        HeadPanel<DisplayDmgText>(enemy, dmgText);
        Host.Step();

        health.SetCurrentValue(10);
        Host.Step();
        Assert.Equal(Color.white, Assert.Single(Spawned("DmgText")).GetComponent<TextMeshPro>().color);
        // A negative value is healing: no new text appears and the count stays at one.
        health.SetCurrentValue(-5);
        Host.Step();
        Assert.Single(Spawned("DmgText"));
        // IsCrit is set before the hit, so the second text is expected in orange, (255,106,0),
        // while the first, ordinary hit stayed white.
        health.IsCrit = true;
        health.SetCurrentValue(20);
        Host.Step();
        Assert.Equal((Color)new Color32(255, 106, 0, 255), Spawned("DmgText")[1].GetComponent<TextMeshPro>().color);
        Assert.Equal("20", Spawned("DmgText")[1].GetComponent<TextMeshPro>().text);
        Assert.Empty(Host.Exceptions);
    }
}
