// Plays the native side of the LoadTransferCoreClr bridge: every object is 8 zeroed bytes handed
// to Module1's constructors, strings are MSVC std::string blocks, and the XML file is written and
// read back through the repository.
using System;
using System.Runtime.InteropServices;
using System.Text;
using SolreVex.LoadTransferCore.Enumerations;
using Clr = LoadTrans.Core.Clr;

internal static unsafe class Program
{
    private static int Main(string[] args)
    {
        // The XML file defaults to loadtransfer.xml in the current directory.
        string path = args.Length > 0 ? args[0] : "loadtransfer.xml";

        // Each native object is an 8-byte zeroed slot that a Module1 constructor fills before any
        // setter is called; the same pattern follows for every object below.
        var repository = (Clr.XmlRepository*)NativeMemory.AllocZeroed(8);
        Module1.InitXmlRepository(repository);

        var info = (Clr.LoadTransferInfo*)NativeMemory.AllocZeroed(8);
        Module1.CreateWrapper(info);
        WithString("LoadTransferCoreClrExample", s => Module1.SetProgramName(info, s));
        WithString("1.0", s => Module1.SetProgramVersion(info, s));
        WithString("Pier axis 20 (südlich)", s => Module1.SetMemberName(info, s));
        WithString("Example engineer", s => Module1.SetOriginator(info, s));
        Module1.SetXmlLoadTransferInfo(repository, info);

        var loadCase = (Clr.LoadCase*)NativeMemory.AllocZeroed(8);
        Module1.CreateLoadCase(loadCase);
        Module1.SetLoadCaseNumber(loadCase, 1);
        Module1.SetLoadCaseStateAttribute(loadCase, StateAttribute.G1);
        WithString("Dead load", s => Module1.SetLoadCaseDescription(loadCase, s));

        // Load case point result: the repository creates point 10 and load case 1 from it.
        var caseResult = (Clr.LoadCasePointResult*)NativeMemory.AllocZeroed(8);
        Module1.CreatePointResult(caseResult);
        // Number and state attribute are copied from the load case so the point result describes
        // load case 1.
        Module1.SetPointLoadCaseNumber(caseResult, Module1.GetLoadCaseNumber(loadCase));
        Module1.SetLoadCaseStateAttribute(caseResult, Module1.GetLoadCaseStateAttribute(loadCase));
        WithString("Dead load", s => Module1.SetLoadCaseDescription(caseResult, s));
        Module1.SetPointNumber(caseResult, 10);
        WithString("P10", s => Module1.SetPointName(caseResult, s));
        Module1.SetPointX(caseResult, 2.5);
        Module1.SetSupportType(caseResult, SupportType.Support);
        Module1.SetPointResultAz(caseResult, -125.5);
        Module1.SetXmlLoadCasePointResult(repository, caseResult);

        var combination = (Clr.LoadCombinationPointResult*)NativeMemory.AllocZeroed(8);
        Module1.AllocateLoadCombinationPointResult(combination);
        // Combination 100, superposition 200 and the design results 300 and 400 all sit at point
        // 10; these number pairs are the keys read back after loading.
        Module1.SetLoadCombinationNumber(combination, 100);
        Module1.SetLoadCombinationCriterion(combination, CombinationCriterion.BasicCombination);
        Module1.SetPointNumber(combination, 10);
        Module1.SetSupportType(combination, SupportType.Support);
        Module1.SetPointResultAz(combination, -170.25);
        Module1.SetPointResultDAz(combination, -3.5);
        Module1.SetXmlLoadCombinationPointResult(repository, combination);

        var superposition = (Clr.LoadSuperpositionPointResult*)NativeMemory.AllocZeroed(8);
        Module1.AllocatePointResult(superposition);
        Module1.SetLoadSuperpositionNumber(superposition, 200);
        Module1.SetPointCombinationCriterion(superposition, CombinationCriterion.BasicCombination);
        Module1.SetPointLeadingResultCriterion(superposition, LeadingResultCriterion.MaxAz);
        Module1.SetPointNumber(superposition, 10);
        Module1.SetPointSupportType(superposition, SupportType.Support);
        Module1.SetPointResultAz(superposition, -180.0);
        Module1.SetXmlLoadSuperpositionPointResult(repository, superposition);

        var designCombination = (Clr.FoundationDesignCombinationPointResult*)NativeMemory.AllocZeroed(8);
        Module1.InitializePointResult(designCombination);
        Module1.SetLoadCombinationNumber(designCombination, 300);
        Module1.SetLoadCombinationCriterion(designCombination, CombinationCriterion.BasicCombination);
        Module1.SetPointNumber(designCombination, 10);
        Module1.SetSupportType(designCombination, SupportType.Support);
        Module1.SetPointResultAz(designCombination, -150.0);
        Module1.SetXmlFoundationDesignCombinationPointResult(repository, designCombination);

        var designSuperposition = (Clr.FoundationDesignSuperpositionPointResult*)NativeMemory.AllocZeroed(8);
        Module1.AllocatePointResult(designSuperposition);
        Module1.SetLoadSuperpositionNumber(designSuperposition, 400);
        Module1.SetCombinationCriterion(designSuperposition, CombinationCriterion.BasicCombination);
        Module1.SetLeadingResultCriterion(designSuperposition, LeadingResultCriterion.MinAz);
        Module1.SetPointNumber(designSuperposition, 10);
        Module1.SetSupportType(designSuperposition, SupportType.Support);
        Module1.SetPointResultAz(designSuperposition, -160.0);
        Module1.SetXmlFoundationDesignSuperpositionPointResult(repository, designSuperposition);

        // Saving happens while every object is still alive, before the teardown at the end.
        WithString(path, s => Module1.SaveXmlRepository(repository, s));
        Console.WriteLine($"Saved {path}");

        // A second repository, separate from the first, shows the data comes from the file and not
        // from memory.
        var reloaded = (Clr.XmlRepository*)NativeMemory.AllocZeroed(8);
        Module1.InitXmlRepository(reloaded);
        bool loaded = false;
        // The lambda writes the outer local, so loaded holds LoadXmlRepository's result once
        // WithString returns.
        WithString(path, s => loaded = Module1.LoadXmlRepository(reloaded, s));
        // The first pointer-sized field of the repository slot is read as the GC handle pointer
        // from which the managed repository is fetched.
        var database = Module1.GetXmlRepository((XmlRepositoryGcHandle*)*(void**)reloaded);
        Console.WriteLine($"Loaded: {loaded}");
        Console.WriteLine($"Program: {database.getLoadTransferInfo().ProgramName} {database.getLoadTransferInfo().ProgramVersion}, member: {database.getLoadTransferInfo().MemberName}");
        // Lookups use the numbers stored above: load case 1 with point 10, and each result number
        // with point 10.
        var lc = database.getLoadCasePointResult(1, 10);
        Console.WriteLine($"Load case {lc.LoadCaseNumber} '{lc.LoadCaseDescription}', point {lc.PointNumber} ({lc.PointName}): Az = {lc.PointResultAz}");
        Console.WriteLine($"Load combination 100, point 10: Az = {database.getLoadCombinationPointResult(100, 10).PointResultAz}, dAz = {database.getLoadCombinationPointResult(100, 10).PointResultDAz}");
        Console.WriteLine($"Load superposition 200, point 10: Az = {database.getLoadSuperpositionPointResult(200, 10).PointResultAz}");
        Console.WriteLine($"Foundation design combination 300, point 10: Az = {database.getFoundationDesignCombinationPointResult(300, 10).PointResultAz}");
        Console.WriteLine($"Foundation design superposition 400, point 10: Az = {database.getFoundationDesignSuperpositionPointResult(400, 10).PointResultAz}");

        // Each object is torn down by its own Module1 call while its slot is still allocated; the
        // slots are freed only afterwards.
        Module1.DestroyPointResult(caseResult);
        Module1.DisposeLoadCombinationPointResult(combination);
        Module1.DisposePointResult(superposition);
        Module1.DestroyPointResult(designCombination);
        Module1.DisposePointResult(designSuperposition);
        Module1.DisposeLoadCase(loadCase);
        Module1.ReleaseWrapper(info);
        Module1.DestroyXmlRepository(repository);
        Module1.DestroyXmlRepository(reloaded);
        // The slots came from NativeMemory, so they are freed here after the native teardown, in
        // one pass.
        foreach (void* p in new void*[] { caseResult, combination, superposition, designCombination, designSuperposition, loadCase, info, repository, reloaded })
            NativeMemory.Free(p);
        // Exit code 0 only when the reload succeeded.
        return loaded ? 0 : 1;
    }

    /// <summary>
    /// Callback that receives the temporary std::string; the pointer is valid only during the call.
    /// </summary>
    private delegate void StringUser(std.NativeString* s);

    /// <summary>
    /// Builds an MSVC std::string (UTF-8): up to 15 bytes inline at +0, longer ones on the heap
    /// with the pointer at +0; size at +16, capacity at +24.
    /// </summary>
    private static void WithString(string text, StringUser use)
    {
        // Size counts UTF-8 bytes, not characters: "Pier axis 20 (südlich)" has 22 characters but
        // 23 bytes, since ü takes two.
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        // 32 bytes cover the 16-byte buffer area plus the size and capacity fields; zeroing leaves
        // an inline string already terminated.
        byte* s = (byte*)NativeMemory.AllocZeroed(32);
        // Up to 15 bytes stay inline, leaving room for the terminator; longer text gets a heap
        // buffer one byte larger, its zeroed last byte being the terminator. "1.0" (3 bytes) stays
        // inline; "LoadTransferCoreClrExample" (26 bytes) goes to the heap.
        byte* chars = bytes.Length < 16 ? s : (byte*)NativeMemory.AllocZeroed((nuint)bytes.Length + 1);
        // Only heap strings store a pointer at +0; inline text occupies those bytes itself.
        if (chars != s)
            *(byte**)s = chars;
        // After the copy, capacity is written as 15 for inline text and as the byte count
        // otherwise, so a 26-byte string reports capacity 26.
        bytes.CopyTo(new Span<byte>(chars, bytes.Length));
        *(ulong*)(s + 16) = (ulong)bytes.Length;
        *(ulong*)(s + 24) = bytes.Length < 16 ? 15ul : (ulong)bytes.Length;
        try
        {
            // The callback must finish with the string here, since both blocks are freed as soon
            // as it returns, even when it throws.
            use((std.NativeString*)s);
        }
        finally
        {
            // The heap buffer exists only for strings of 16 bytes or more.
            if (chars != s)
                NativeMemory.Free(chars);
            NativeMemory.Free(s);
        }
    }
}
