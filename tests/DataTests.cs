/*
 * Checks the game's files and data: that a first launch writes the save set and a later launch
 * reads it back, and that every resource path in the loaded catalogue data loads as the type the
 * code asks for. Both tests start with Game.Launch and read DataManager.Instance. The path test
 * collects each failing type and path in a list and asserts it empty only at the end, so one run
 * reports them all.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The catalogue and the saves.</summary>
public class DataTests
{
    [Fact]
    public void FirstLaunchWritesTheSavesAndTheNextReadsThemBack()
    {
        Game.Launch();
        // The first launch writes the unlock and template files, the user file and ten template
        // pictures, numbered 0 to 9.
        foreach (var file in new[] { "Unlocked.json", "LateTemplate.json", "TemplateLibrary.json", "Data/vbtufbse.aj" }
            .Concat(Enumerable.Range(0, 10).Select(i => "TemplatePics/TemplatePic" + i + ".png")))
        {
            Assert.True(File.Exists(Path.Combine(Game.SaveDir, file)), file);
        }
        // The user file is encrypted, so the field name never shows in its raw text.
        Assert.DoesNotContain("GachaCoin", File.ReadAllText(Path.Combine(Game.SaveDir, "Data/vbtufbse.aj")));
        Assert.Equal(10, DataManager.Instance.DataTemplateLibrary.TemplateList.Count);
        // The changes are saved by hand before relaunching, so the next launch reads them back
        // from disk.
        Game.Player.GachaCoin = 37;
        DataManager.Instance.UnlockItem("200002", null);
        DataManager.Instance.SaveObjectToCipherText(Game.Player, DataManager.Instance.UserDataPath);

        Game.Launch(newPlayer: false);
        Assert.Equal(37, Game.Player.GachaCoin);
        Assert.Contains("200002", DataManager.Instance.DataUnlocked.UnlockedVideoItemList);
        Assert.Empty(Engine.Errors);

        // A lost user file, its folder still there, starts the player anew.
        File.Delete(DataManager.Instance.UserDataPath);
        Game.Launch(newPlayer: false);
        // A fresh player starts with 10 coins, and a new user file is written.
        Assert.Equal(10, Game.Player.GachaCoin);
        Assert.True(File.Exists(DataManager.Instance.UserDataPath));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EveryPathInTheDataLoadsAsTheTypeTheCodeAsks()
    {
        Game.Launch();
        var missing = new List<string>();
        void Need<T>(string path) where T : Object
        {
            // Null paths are skipped, since some entries name no resource.
            if (path != null && Resources.Load<T>(path) == null)
            {
                missing.Add(typeof(T).Name + " " + path);
            }
        }
        var data = DataManager.Instance;
        foreach (var fir in data.DataItem.FirItems)
        {
            Need<Sprite>(fir.Sprite);
            foreach (var sec in fir.SecItems)
            {
                Need<Sprite>(sec.NormalSprite);
                Need<Sprite>(sec.PressSprite);
                // A missing colour list counts as empty.
                foreach (var lump in sec.ColorLump ?? new ColorRes[0])
                {
                    Need<Sprite>(lump.IconPath);
                    // Lumps under a second-level item whose normal sprite name contains "eye" load
                    // as EyeColorLump, and all others as ColorLump.
                    if (sec.NormalSprite.Contains("eye"))
                        Need<EyeColorLump>(lump.ResPath);
                    else
                        Need<ColorLump>(lump.ResPath);
                }
            }
        }
        // Every public field of Props is read by reflection and cast to an enumerable of
        // BaseModel, so each field must hold such a list.
        var props = typeof(Props).GetFields().SelectMany(f => ((System.Collections.IEnumerable)f.GetValue(data.DataProps)).Cast<BaseModel>()).ToList();
        foreach (var prop in props)
        {
            Need<Sprite>(prop.IconPath);
            switch (prop)
            {
                case SkinModel skin: Need<ColorLump>(skin.ResPath); break;
                case HairModel hair: Need<Composition>(hair.ResPath); break;
                case EyeModel eye:
                    Need<Composition>(eye.LeftEyePath);
                    Need<Composition>(eye.RightEyePath);
                    Need<EyeColorLump>(eye.LeftColor);
                    Need<EyeColorLump>(eye.RightColor);
                    break;
                case OuterModel outer: Need<Pose>(outer.PosePath); Need<Sprite>(outer.ResPath); break;
                case UnitModel unit: Need<Sprite>(unit.ResPath); break;
                case DecorationModel decoration: Need<Sprite>(decoration.ResPath); break;
            }
        }
        foreach (var lump in data.DataLumps.LumpList)
        {
            Need<Sprite>(lump.IconPath);
            Need<Sprite>(lump.ResPath);
        }
        data.jsonPropData.PropDataList.ForEach(p => Need<Sprite>(p.ResPath));
        // Each hair composition that loads must hold exactly three non-null sprites.
        foreach (var composition in props.OfType<HairModel>().Select(h => Resources.Load<Composition>(h.ResPath)).Where(c => c != null))
        {
            Assert.Equal(3, composition.Sprites.Count(s => s != null));
        }
        var pose = Resources.Load<Pose>("Pose/Normal");
        // The base pose must have its Base, Line and Subline parts set.
        Assert.True(pose.Base != null && pose.Line != null && pose.Subline != null);
        Assert.Empty(missing);
    }
}
