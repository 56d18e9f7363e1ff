/*
 * Checks, without a scene, which garments displace others: ids kept by a Recorder and the slots of
 * a Template. Tests run one at a time under the assembly attribute.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Rules that need no scene.</summary>
public class RuleTests
{
    [Fact]
    public void RecorderDropsTheGarmentsThatExcludeTheNewOne()
    {
        Engine.Reset();
        var recorder = new GameObject("Body").AddComponent<Recorder>();
        recorder.RecordSelected("20", 1);
        recorder.RecordSelected("21", 2);
        // Recording 23 leaves no record for 20 or 21, as the next asserts show.
        recorder.RecordSelected("23", 0);
        Assert.False(recorder.TryGetRecord("20", out _));
        Assert.False(recorder.TryGetRecord("21", out _));
        Assert.True(recorder.TryGetRecord("23", out _));

        // Recording 21 removes 23, and recording 22 then removes 21.
        recorder.RecordSelected("21", 1);
        Assert.False(recorder.TryGetRecord("23", out _));
        recorder.RecordSelected("22", 3);
        Assert.False(recorder.TryGetRecord("21", out _));
        recorder.RecordSelected("20", 0);
        // 20 and 22 coexist, and recording 22 again replaces its index with 5.
        recorder.RecordSelected("22", 5);
        Assert.True(recorder.TryGetRecord("20", out _));
        Assert.True(recorder.TryGetRecord("22", out int index));
        Assert.Equal(5, index);
    }

    [Fact]
    public void DressExcludesUpperLowerAndPantsInTheTemplate()
    {
        var template = new Template();
        new UpperModel { Id = "200001" }.AddToTemplate(template);
        new PantsModel { Id = "220001" }.AddToTemplate(template);
        Assert.NotNull(template.Upper);
        Assert.NotNull(template.Pants);

        // A dress clears the Upper and Pants slots and takes its own.
        new DressModel { Id = "230001" }.AddToTemplate(template);
        Assert.Null(template.Upper);
        Assert.Null(template.Pants);
        Assert.Equal("230001", template.Dress.Id);

        // Lower clears Dress; after Upper and Pants are added, Lower is null while both keep their
        // new ids.
        new LowerModel { Id = "210001" }.AddToTemplate(template);
        Assert.Null(template.Dress);
        new UpperModel { Id = "200002" }.AddToTemplate(template);
        new PantsModel { Id = "220002" }.AddToTemplate(template);
        Assert.Null(template.Lower);
        Assert.Equal("200002", template.Upper.Id);
        Assert.Equal("220002", template.Pants.Id);
    }
}
