/*
 * Exercises the licence store and the plug-in's licence checks: an XML file beside the assembly
 * holds three values, and a read returns them as a string array in the order they were written.
 * Each test sets its own starting state, either by writing the shared file directly or through
 * writeLicenseFile. Loading, activating and deactivating run inside Host.Printed, which hands back
 * the printed text. Each test then checks the messages, the static isValid flag and what the file
 * holds afterwards.
 */
using System.IO;
using System.Collections.Generic;
using DradeRio.License;
using Grasshopper.Kernel;
using Xunit;

public class LicenseTests
{
    // Where the plug-in keeps its licence: beside its assembly.
    static readonly string File = Path.GetDirectoryName(typeof(LicenseManager).Assembly.Location) + @"\license.xml";

    /// <summary>
    /// Wraps the given nodes in a root element after an XML declaration, so a test can write a
    /// partial or malformed file by hand.
    /// </summary>
    static void Store(string nodes) =>
        System.IO.File.WriteAllText(File, "<?xml version=\"1.0\" encoding=\"utf-8\"?><root>" + nodes + "</root>");

    [Fact]
    public void FirstReadCreatesTheFileWithTheDefaults()
    {
        // File.Delete does nothing when the file is already absent, so the read below always
        // starts with no file.
        System.IO.File.Delete(File);

        string[] identity = LicenseManager.readLicenseFile();

        Assert.Equal(new[] { "000", "abc", "000" }, identity);
        // A second read must find the file the first one wrote and give the same defaults.
        Assert.Equal(new[] { "000", "abc", "000" }, LicenseManager.readLicenseFile());
        Assert.Contains("<key>abc</key>", System.IO.File.ReadAllText(File));
    }

    [Fact]
    public void StoredLicenceIsReadBackAndAMissingNodeKeepsItsDefault()
    {
        LicenseManager.writeLicenseFile("u-1", "k-2", "i-3");
        string[] stored = LicenseManager.readLicenseFile();
        Store("<uid>u-4</uid>");
        string[] partial = LicenseManager.readLicenseFile();
        // The closing tag lacks its '>', so this file does not parse.
        Store("<uid>u-5</uid");
        string[] broken = LicenseManager.readLicenseFile();

        Assert.Equal(new[] { "u-1", "k-2", "i-3" }, stored);
        Assert.Equal(new[] { "u-4", "abc", "000" }, partial);
        // A file that does not parse is overwritten with the defaults.
        Assert.Equal(new[] { "000", "abc", "000" }, broken);
        Assert.Contains("<uid>000</uid>", System.IO.File.ReadAllText(File));
    }

    [Fact]
    public void CheckAtLoadFindsNoValidLicenceAndLetsLoadingProceed()
    {
        LicenseManager.writeLicenseFile("u-1", "k-2", "i-3");
        // Set to Abort first, so that Proceed can only have come from PriorityLoad.
        GH_LoadingInstruction instruction = GH_LoadingInstruction.Abort;

        string printed = Host.Printed(() => instruction = new LicenseCheck().PriorityLoad());

        Assert.Equal(GH_LoadingInstruction.Proceed, instruction);
        Assert.False(LicenseManager.isValid);
        Assert.Contains("[Error] Paracraft: Unable to validate the license key.", printed);
        Assert.Contains("[Warning] DradeRio: Not a valid license found.", printed);
        // A refused validation resets the stored licence.
        Assert.Equal(new[] { "000", "abc", "000" }, LicenseManager.readLicenseFile());
    }

    [Fact]
    public void ActivatingAKeyThatIsRefusedResetsTheLicence()
    {
        System.IO.File.Delete(File);
        var component = new LicenseComponent();
        List<object>[] outputs = null;

        string printed = Host.Printed(() => outputs = Host.Solve(component, "KEY-1234"));

        Assert.Contains("[Error] Paracraft: Unable to activate the license key.", printed);
        Assert.Equal("Not valid", component.Message);
        // Each output carries one empty string rather than being left empty.
        Assert.Equal(new object[] { "" }, outputs[0]);
        Assert.Equal(new object[] { "" }, outputs[1]);
        Assert.False(LicenseManager.isValid);
        Assert.Equal(new[] { "000", "abc", "000" }, LicenseManager.readLicenseFile());
    }

    [Fact]
    public void DeactivatingWithoutTheServiceLeavesTheLicenceAsItWas()
    {
        LicenseManager.writeLicenseFile("u-1", "k-2", "i-3");

        string printed = Host.Printed(() => Host.Solve(new DeactivateLicenseComponent(), "k-2"));

        // Deactivation keeps the stored licence, unlike the refused activation above, which resets
        // it.
        Assert.Contains("[Information] : Failed to deactivate the license key.", printed);
        Assert.Equal(new[] { "u-1", "k-2", "i-3" }, LicenseManager.readLicenseFile());
    }
}
