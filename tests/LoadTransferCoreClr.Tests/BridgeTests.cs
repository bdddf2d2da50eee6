/*
 * Calls the Module1 bridge functions the way native code would. Each native object is an 8-byte
 * zeroed block that a create, construct or init function fills, and a matching destroy, dispose or
 * reset call ends its use. Strings are passed as 32-byte blocks built by NativeText. Results are
 * read back through Module1 getters, or by following a repository block to the managed
 * XmlRepository behind it. The tests cover header strings, copy, assign and compare behaviour,
 * five point-result kinds stored and saved to a file, string conversion on both sides of the
 * inline limit, and the release of managed curve parts once their copies are destroyed.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using SolreVex.LoadTransferCore.Enumerations;
using Xunit;
using Clr = LoadTrans.Core.Clr;

/// <summary>
/// Drives Module1 the way a native caller does: 8 zeroed bytes per object, MSVC std::string blocks.
/// </summary>
public unsafe class BridgeTests
{
    /// <summary>
    /// An MSVC std::string: characters inline at +0 while the capacity (+24) is below 16, else a
    /// pointer there; size at +16.
    /// </summary>
    private sealed class NativeText : IDisposable
    {
        /// <summary>
        /// When capacity is 16 or more, this holds the separate character buffer; otherwise it
        /// stays null, and NativeMemory.Free does nothing for null.
        /// </summary>
        private readonly byte* heap;
        public readonly std.NativeString* Ptr;

        public NativeText(string text, ulong capacity = 0)
        {
            // Lengths are measured in UTF-8 bytes, because the limit and the stored size count
            // bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            // The capacity is at least 15 and never less than the byte length, and a caller may
            // ask for more. For example, "fifteen bytes!!" gives 15 (inline), "sixteen bytes!!!"
            // gives 16 (pointer), and "short" with 31 gives 31 (pointer).
            capacity = Math.Max(capacity, bytes.Length < 16 ? 15ul : (ulong)bytes.Length);
            // The 32 bytes are zeroed: the first 16 hold inline characters or the pointer,
            // followed by size and capacity. Zeroing also leaves a terminating zero after inline
            // text of up to 15 bytes.
            byte* s = (byte*)NativeMemory.AllocZeroed(32);
            byte* chars = s;
            if (capacity >= 16)
                *(byte**)s = chars = heap = (byte*)NativeMemory.AllocZeroed((nuint)capacity + 1);
            bytes.CopyTo(new Span<byte>(chars, bytes.Length));
            *(ulong*)(s + 16) = (ulong)bytes.Length;
            *(ulong*)(s + 24) = capacity;
            Ptr = (std.NativeString*)s;
        }

        public void Dispose()
        {
            NativeMemory.Free(heap);
            NativeMemory.Free(Ptr);
        }
    }

    /// <summary>
    /// Each bridge object is one pointer-sized slot; the tests read *(void**) from such blocks
    /// after the create functions have filled them.
    /// </summary>
    private static T* New<T>() where T : unmanaged => (T*)NativeMemory.AllocZeroed(8);

    /// <summary>
    /// The first slot of a repository block holds the handle that GetXmlRepository turns back into
    /// the managed repository.
    /// </summary>
    private static SolreVex.LoadTransferCore.Repository.XmlRepository Managed(Clr.XmlRepository* repository)
        => Module1.GetXmlRepository((XmlRepositoryGcHandle*)*(void**)repository);

    private static Clr.XmlRepository* NewRepository() => Module1.InitXmlRepository(New<Clr.XmlRepository>());

    [Fact]
    public void RepositoryTakesTheFileHeaderStrings()
    {
        var repository = NewRepository();
        var info = Module1.CreateWrapper(New<Clr.LoadTransferInfo>());
        // The native strings are freed right after the set calls. Reading them back afterwards
        // shows the values were converted to managed strings at set time, including the multi-byte
        // ü.
        using (var program = new NativeText("Pfahlgründung"))
        using (var originator = new NativeText("Engineering office north"))
        {
            Module1.SetProgramName(info, program.Ptr);
            Module1.SetOriginator(info, originator.Ptr);
        }
        // The header wrapper is handed to the repository before it is released.
        Module1.SetXmlLoadTransferInfo(repository, info);

        var header = Managed(repository).getLoadTransferInfo();
        Assert.Equal("Pfahlgründung", header.ProgramName);
        Assert.Equal("Engineering office north", header.Originator);
        Module1.ReleaseWrapper(info);
        Module1.DestroyXmlRepository(repository);
    }

    [Fact]
    public void LoadCaseCopiesAndAssignsShareOneObject()
    {
        // A fresh load case is given a number, a state attribute and a description before it is
        // copied.
        var first = Module1.CreateLoadCase(New<Clr.LoadCase>());
        Module1.SetLoadCaseNumber(first, 3);
        Module1.SetLoadCaseStateAttribute(first, StateAttribute.WIND);
        using (var text = new NativeText("Wind from west"))
            Module1.SetLoadCaseDescription(first, text.Ptr);

        // The copy is changed after assignment, but GetLoadCaseNumber(first) returns 4.
        // CopyLoadCase and AssignLoadCase therefore make the blocks share one managed load case
        // rather than duplicating it.
        var copy = Module1.CopyLoadCase(New<Clr.LoadCase>(), first);
        var other = Module1.CreateLoadCase(New<Clr.LoadCase>());
        // A new, unset load case compares unequal to the filled one.
        Assert.True(Module1.IsNotEqualLoadCase(first, other));
        Module1.AssignLoadCase(other, first);
        Module1.SetLoadCaseNumber(copy, 4);

        Assert.Equal(4, Module1.GetLoadCaseNumber(first));
        Assert.Equal(StateAttribute.WIND, Module1.GetLoadCaseStateAttribute(other));
        Assert.False(Module1.IsNotEqualLoadCase(other, copy));
        // Disposing the first block leaves the copy readable, so each dispose ends only that
        // block's use of the shared object.
        Module1.DisposeLoadCase(first);
        Assert.Equal(4, Module1.GetLoadCaseNumber(copy));
        Module1.DisposeLoadCase(copy);
        Module1.DisposeLoadCase(other);
    }

    [Fact]
    public void LoadCaseFactorCopiesAssignsAndCompares()
    {
        var factor = Module1.CreateLoadCaseFactor(New<Clr.LoadCaseFactor>());
        Module1.SetLoadCaseNumber(factor, 7);
        Module1.SetGamma(factor, 1.35);
        Module1.SetPsi(factor, 0.6);
        // AssignLoadCaseFactor is called on a new block with the source and returns that block,
        // acting as a copy constructor.
        var copy = Module1.AssignLoadCaseFactor(New<Clr.LoadCaseFactor>(), factor);
        var other = Module1.CreateLoadCaseFactor(New<Clr.LoadCaseFactor>());
        Assert.True(Module1.LoadCaseFactorNotEquals(factor, other));

        // After assigning from the copy, other compares equal to the original factor and reads
        // gamma 1.35.
        Module1.AssignLoadCaseFactorValue(other, copy);
        Assert.True(Module1.LoadCaseFactorEquals(other, factor));
        Assert.Equal(1.35, Module1.GetGamma(other));
        Module1.DestroyLoadCaseFactor(factor);
        Module1.DestroyLoadCaseFactor(copy);
        Module1.DestroyLoadCaseFactor(other);
    }

    [Fact]
    public void PointCopiesAssignsAndCompares()
    {
        var point = Module1.ConstructPoint(New<Clr.Point>());
        Module1.SetPointNumber(point, 12);
        Module1.SetX(point, 1.5);
        Module1.SetZ(point, -2.0);
        using (var name = new NativeText("Stütze A"))
            Module1.SetPointName(point, name.Ptr);
        // The point copy is made after the name is set.
        var copy = Module1.CopyConstructPoint(New<Clr.Point>(), point);
        var other = Module1.ConstructPoint(New<Clr.Point>());
        Assert.True(Module1.NotEquals(point, other));

        Module1.AssignPoint(other, point);
        Assert.False(Module1.NotEquals(other, copy));
        // The first slot of the point block holds a PointHandle pointer; GetTarget follows it to
        // the managed point, whose name keeps the umlaut.
        Assert.Equal("Stütze A", Module1.GetTarget(*(PointHandle**)other).PointName);
        // Destroying the source point leaves the copy usable.
        Module1.DestroyPoint(point);
        Assert.Equal(1.5, Module1.GetX(copy));
        Module1.DestroyPoint(copy);
        Module1.DestroyPoint(other);
    }

    /// <summary>
    /// One point result of each of the five kinds, filled and handed to the repository, all at
    /// point 5; superpositions get their criteria, as serialize needs them.
    /// </summary>
    private static Clr.XmlRepository* RepositoryWithFiveResults()
    {
        // Each of the five kinds has its own create, set and destroy function names. All results
        // sit at point 5, under the family numbers 1, 2, 3, 4 and 6.
        var repository = NewRepository();

        var caseResult = Module1.CreatePointResult(New<Clr.LoadCasePointResult>());
        Module1.SetPointLoadCaseNumber(caseResult, 1);
        Module1.SetPointNumber(caseResult, 5);
        Module1.SetSupportType(caseResult, SupportType.Support);
        Module1.SetPointResultAz(caseResult, -10.5);
        using (var text = new NativeText("Self weight of the superstructure"))
            Module1.SetLoadCaseDescription(caseResult, text.Ptr);
        Module1.SetXmlLoadCasePointResult(repository, caseResult);

        var combination = Module1.AllocateLoadCombinationPointResult(New<Clr.LoadCombinationPointResult>());
        Module1.SetLoadCombinationNumber(combination, 2);
        Module1.SetLoadCombinationCriterion(combination, CombinationCriterion.BasicCombination);
        Module1.SetPointNumber(combination, 5);
        Module1.SetPointResultDMz(combination, 0.25);
        Module1.SetXmlLoadCombinationPointResult(repository, combination);

        var superposition = Module1.AllocatePointResult(New<Clr.LoadSuperpositionPointResult>());
        Module1.SetLoadSuperpositionNumber(superposition, 3);
        Module1.SetPointCombinationCriterion(superposition, CombinationCriterion.FrequentCombination);
        Module1.SetPointLeadingResultCriterion(superposition, LeadingResultCriterion.MaxMx);
        Module1.SetPointNumber(superposition, 5);
        Module1.SetPointResultMx(superposition, 42.0);
        Module1.SetXmlLoadSuperpositionPointResult(repository, superposition);

        var designCombination = Module1.InitializePointResult(New<Clr.FoundationDesignCombinationPointResult>());
        Module1.SetLoadCombinationNumber(designCombination, 4);
        Module1.SetLoadCombinationCriterion(designCombination, CombinationCriterion.AccidentialCombination);
        Module1.SetPointNumber(designCombination, 5);
        Module1.SetPointResultAx(designCombination, 7.0);
        Module1.SetXmlFoundationDesignCombinationPointResult(repository, designCombination);

        var designSuperposition = Module1.AllocatePointResult(New<Clr.FoundationDesignSuperpositionPointResult>());
        Module1.SetLoadSuperpositionNumber(designSuperposition, 6);
        Module1.SetCombinationCriterion(designSuperposition, CombinationCriterion.BasicCombination);
        Module1.SetLeadingResultCriterion(designSuperposition, LeadingResultCriterion.MinAz);
        Module1.SetPointNumber(designSuperposition, 5);
        Module1.SetPointResultDAy(designSuperposition, -1.25);
        Module1.SetXmlFoundationDesignSuperpositionPointResult(repository, designSuperposition);

        // The native result objects are destroyed before anything is read. AssertFiveResults still
        // succeeds afterwards, so the repository keeps its results independently of these blocks.
        Module1.DestroyPointResult(caseResult);
        Module1.DisposeLoadCombinationPointResult(combination);
        Module1.DisposePointResult(superposition);
        Module1.DestroyPointResult(designCombination);
        Module1.DisposePointResult(designSuperposition);
        return repository;
    }

    private static void AssertFiveResults(SolreVex.LoadTransferCore.Repository.XmlRepository stored)
    {
        // Each kind is checked by one value of its own under its own number; the leading-result
        // criterion of the superposition is checked as well.
        Assert.Equal(-10.5, stored.getLoadCasePointResult(1, 5).PointResultAz);
        Assert.Equal("Self weight of the superstructure", stored.getLoadCasePointResult(1, 5).LoadCaseDescription);
        Assert.Equal(0.25, stored.getLoadCombinationPointResult(2, 5).PointResultDMz);
        Assert.Equal(42.0, stored.getLoadSuperpositionPointResult(3, 5).PointResultMx);
        Assert.Equal(LeadingResultCriterion.MaxMx, stored.getLoadSuperpositionPointResult(3, 5).LeadingResultCriterion);
        Assert.Equal(7.0, stored.getFoundationDesignCombinationPointResult(4, 5).PointResultAx);
        Assert.Equal(-1.25, stored.getFoundationDesignSuperpositionPointResult(6, 5).PointResultDAy);
    }

    [Fact]
    public void FivePointResultKindsAreStoredInTheRepository()
    {
        var repository = RepositoryWithFiveResults();
        AssertFiveResults(Managed(repository));
        Module1.DestroyXmlRepository(repository);
    }

    [Fact]
    public void SavedRepositoryLoadsBackThroughTheHandles()
    {
        // A unique path in the temporary directory is used; the file does not exist until
        // SaveXmlRepository writes it.
        string path = Path.Combine(Path.GetTempPath(), $"ltc-{Guid.NewGuid():N}.xml");
        var repository = RepositoryWithFiveResults();
        var reloaded = NewRepository();
        try
        {
            using (var file = new NativeText(path))
            {
                Module1.SaveXmlRepository(repository, file.Ptr);
                // The saved file is loaded into a second repository, which must report success.
                Assert.True(Module1.LoadXmlRepository(reloaded, file.Ptr));
            }
            AssertFiveResults(Managed(reloaded));
        }
        finally
        {
            // Both repositories and the file are removed even if an assertion fails.
            Module1.DestroyXmlRepository(repository);
            Module1.DestroyXmlRepository(reloaded);
            File.Delete(path);
        }
    }

    [Fact]
    public void LoadingAMissingFileReportsFalse()
    {
        var repository = NewRepository();
        // Loading a path that does not exist returns false rather than throwing.
        using (var file = new NativeText(Path.Combine(Path.GetTempPath(), $"missing-{Guid.NewGuid():N}.xml")))
            Assert.False(Module1.LoadXmlRepository(repository, file.Ptr));
        Module1.DestroyXmlRepository(repository);
    }

    /// <summary>
    /// Whether the characters are inline is decided by the capacity, not the size: 15 bytes fit,
    /// 16 do not, and a short text in a grown buffer is still read through the pointer. Text is
    /// UTF-8 and the limit counts bytes: the last case is 13 characters in 16 bytes.
    /// </summary>
    [Theory]
    [InlineData("fifteen bytes!!", 0ul)]
    [InlineData("sixteen bytes!!!", 0ul)]
    [InlineData("short", 31ul)]
    [InlineData("Maßänderung ä", 0ul)]
    public void NativeStringsConvertOnBothSidesOfTheInlineLimit(string text, ulong capacity)
    {
        using var native = new NativeText(text, capacity);
        using var same = new NativeText(text);
        // Both the grown-buffer form and the default form must convert to the same managed string,
        // and StringEquals compares content, not storage.
        Assert.Equal(text, Module1.ToManagedString(native.Ptr));
        Assert.True(Module1.StringEquals(native.Ptr, same.Ptr));
    }

    /// <summary>
    /// Each kind of curve part result: a source holding a wrapper with a handle, a copy of it, both
    /// destroyed. What is returned tells whether anything still roots the managed result.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static WeakReference CopyAndDestroyCombinationCurvePart()
    {
        var part = new SolreVex.LoadTransferCore.LoadCombinationResults.FoundationDesignCombinationCircularArcPartResult();
        var wrapper = Module1.InitCurvePartResultWrapper(New<Clr.FoundationDesignCombinationCurvePartResultWrapper>());
        // The wrapper is given the managed part, and the source block's first slot is then set to
        // that wrapper by hand.
        Module1.AssignCurvePartResult(wrapper, part);
        var source = New<Clr.FoundationDesignCombinationCurvePartResult>();
        *(void**)source = wrapper;
        var copy = Module1.ConstructCurvePartResult(New<Clr.FoundationDesignCombinationCurvePartResult>(), source);
        // The curve number set through the source is read through the copy, so both refer to the
        // same managed part.
        Module1.SetCurveNumber(source, 8);
        Assert.Equal(8, Module1.GetCurveNumber(copy));
        Module1.DestroyCurvePartResult(source);
        Module1.DestroyCurvePartResult(copy);
        // Only a weak reference leaves the method, so the part stays alive only if something else
        // still roots it.
        return new WeakReference(part);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static WeakReference CopyAndDestroyDesignSuperpositionCurvePart()
    {
        var part = new SolreVex.LoadTransferCore.LoadSuperpositionResults.FoundationDesignSuperpositionCircularArcPartResult();
        var wrapper = Module1.InitCurvePartWrapper(New<Clr.FoundationDesignSuperpositionCurvePartResultWrapper>());
        // The wrapper pointer is passed as a LoadSuperpositionCurvePartHandle* to SetCurvePart.
        Module1.SetCurvePart((LoadSuperpositionCurvePartHandle*)wrapper, part);
        var source = New<Clr.FoundationDesignSuperpositionCurvePartResult>();
        *(void**)source = wrapper;
        var copy = Module1.ConstructCurvePartResult(New<Clr.FoundationDesignSuperpositionCurvePartResult>(), source);
        Module1.SetCurveNumber(source, 8);
        Assert.Equal(8, Module1.GetCurveNumber(copy));
        Module1.DestroyCurvePartResult(source);
        Module1.DestroyCurvePartResult(copy);
        return new WeakReference(part);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static WeakReference CopyAndDestroySuperpositionCurvePart()
    {
        var part = new SolreVex.LoadTransferCore.LoadSuperpositionResults.LoadSuperpositionCircularArcPartResult();
        var wrapper = Module1.AllocateCurvePartResultWrapper(New<Clr.LoadSuperpositionCurvePartResultWrapper>());
        Module1.AssignCurvePartResult(wrapper, part);
        var source = New<Clr.LoadSuperpositionCurvePartResult>();
        *(void**)source = wrapper;
        // For this kind, AssignCurvePartResult into a new block serves as the copy, and
        // ResetCurvePartResult below ends each block's use in place of a destroy call.
        var copy = Module1.AssignCurvePartResult(New<Clr.LoadSuperpositionCurvePartResult>(), source);
        Module1.SetCurveNumber(source, 8);
        Assert.Equal(8, Module1.GetCurveNumber(copy));
        Module1.ResetCurvePartResult(source);
        Module1.ResetCurvePartResult(copy);
        return new WeakReference(part);
    }

    [Fact]
    public void DestroyedCurvePartCopiesReleaseTheirResult()
    {
        var parts = new[] { CopyAndDestroyCombinationCurvePart(), CopyAndDestroyDesignSuperpositionCurvePart(), CopyAndDestroySuperpositionCurvePart() };
        // Collecting again after WaitForPendingFinalizers also frees objects that only finalizers
        // were still holding. Each weak reference must then report that its part is gone.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Assert.All(parts, part => Assert.False(part.IsAlive));
    }

    [Fact]
    public void MovedFromObjectsDisposeWithoutEffect()
    {
        var loadCase = Module1.CreateLoadCase(New<Clr.LoadCase>());
        var target = New<Clr.LoadCase>();
        // After the move, the load case is held by the target block.
        Module1.MoveLoadCase(target, loadCase);
        // Disposing the moved-from block leaves the target untouched: it still takes and returns
        // the number 9.
        Module1.DisposeLoadCase(loadCase);
        Module1.SetLoadCaseNumber(target, 9);
        Assert.Equal(9, Module1.GetLoadCaseNumber(target));
        Module1.DisposeLoadCase(target);
    }
}
