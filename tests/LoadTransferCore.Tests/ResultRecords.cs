using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using SolreVex.LoadTransferCore.DatabaseRepresentation;
using SolreVex.LoadTransferCore.Repository;
using Xunit;

namespace SolreVex.LoadTransferCore.Tests
{
    /// <summary>
    /// One stored result: the getter to call, its arguments and the record that was set.
    /// </summary>
    internal sealed class StoredResult
    {
        public string Getter;
        public object[] Arguments;
        public object Expected;
    }

    /// <summary>
    /// Fills result records of one family (LoadCase, LoadCombination, LoadSuperposition,
    /// FoundationDesignCombination, FoundationDesignSuperposition) and stores them through the
    /// repository's set methods, which follow one naming pattern for the point and the five curve shapes.
    /// </summary>
    internal static class ResultRecords
    {
        public static readonly string[] Shapes = { "StraightLine", "CircularArc", "EllipticalArc", "QuadraticParabola", "CubicParabola" };

        public static object Call(XmlRepository repository, string method, params object[] arguments)
        {
            try
            {
                return typeof(XmlRepository).GetMethod(method).Invoke(repository, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static object Get(object record, string property)
        {
            return record.GetType().GetProperty(property).GetValue(record);
        }

        /// <summary>
        /// Stores for one family a point result and two parts on one curve of each shape. The
        /// geometry (point 1xx, curves 2xx..6xx with their points and supports) is the same for
        /// every family; the forces and part data come from valueSeed.
        /// </summary>
        public static List<StoredResult> StoreFamily(XmlRepository repository, string family, int familyNumber, int valueSeed)
        {
            List<StoredResult> stored = new List<StoredResult>();

            object point = Fill(family + "PointResult", familyNumber, 1, valueSeed);
            Call(repository, "set" + family + "PointResult", point);
            stored.Add(new StoredResult { Getter = "get" + family + "PointResult", Arguments = new object[] { familyNumber, Get(point, "PointNumber") }, Expected = point });

            for (int shape = 0; shape < Shapes.Length; shape++)
            {
                string name = family + Shapes[shape] + "PartResult";
                for (int part = 1; part <= 2; part++)
                {
                    object record = Fill(name, familyNumber, shape + 2, valueSeed + part);
                    Call(repository, "set" + name, record);
                    object curveNumber = Get(record, "CurveNumber");
                    stored.Add(new StoredResult { Getter = "get" + name + "ByPartNumber", Arguments = new object[] { familyNumber, curveNumber, Get(record, "PartNumber") }, Expected = record });
                    stored.Add(new StoredResult { Getter = "get" + name + "ByPartXStartPosition", Arguments = new object[] { familyNumber, curveNumber, Get(record, "PartXStartPosition") }, Expected = record });
                }
            }
            return stored;
        }

        public static void AssertStored(XmlRepository repository, IEnumerable<StoredResult> stored)
        {
            foreach (StoredResult result in stored)
            {
                object actual = Call(repository, result.Getter, result.Arguments);
                Assert.True(actual != null, result.Getter + " found nothing");
                Assert.Equal(result.Expected.GetType(), actual.GetType());
                foreach (PropertyInfo property in actual.GetType().GetProperties())
                {
                    object expected = property.GetValue(result.Expected);
                    object value = property.GetValue(actual);
                    if (expected is List<LoadCaseFactor> factors)
                    {
                        expected = string.Join(";", factors.Select(f => f.LoadCaseNumber + "*" + f.Gamma + "*" + f.Psi));
                        value = string.Join(";", ((List<LoadCaseFactor>)value).Select(f => f.LoadCaseNumber + "*" + f.Gamma + "*" + f.Psi));
                    }
                    Assert.True(Equals(expected, value), result.Getter + "." + property.Name + ": expected " + expected + ", got " + value);
                }
            }
        }

        /// <summary>
        /// Saves the repository to a file and loads the file into a new repository.
        /// </summary>
        public static XmlRepository SaveAndLoad(XmlRepository repository)
        {
            string file = Path.GetTempFileName();
            try
            {
                repository.serialize(file);
                XmlRepository loaded = new XmlRepository();
                Assert.True(loaded.deserialize(file));
                return loaded;
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A new record with every settable property filled with its own value: the family's
        /// number, description, criteria and factors from familyNumber; forces and part data
        /// (Part*, PointResult*) from valueSeed; curve, points and support from geometrySeed.
        /// Enumerations take their second member, as a caller sets a real support type or
        /// criterion (a 0 value cannot be written to the file).
        /// </summary>
        private static object Fill(string typeName, int familyNumber, int geometrySeed, int valueSeed)
        {
            Type type = typeof(XmlRepository).Assembly.GetTypes().Single(t => t.Name == typeName);
            object record = Activator.CreateInstance(type);
            List<PropertyInfo> properties = type.GetProperties().Where(p => p.CanWrite).OrderBy(p => p.Name).ToList();
            List<PropertyInfo> values = properties.Where(p => p.Name.StartsWith("Part") || p.Name.StartsWith("PointResult")).ToList();
            List<PropertyInfo> geometry = properties.Where(p => !values.Contains(p) && !IsOfFamily(p.Name)).ToList();

            foreach (PropertyInfo property in properties.Where(p => IsOfFamily(p.Name)))
                property.SetValue(record, ValueFor(property.PropertyType, familyNumber));
            for (int i = 0; i < values.Count; i++)
                values[i].SetValue(record, ValueFor(values[i].PropertyType, valueSeed * 100 + i));
            for (int i = 0; i < geometry.Count; i++)
                geometry[i].SetValue(record, ValueFor(geometry[i].PropertyType, geometrySeed * 100 + i));
            return record;
        }

        private static bool IsOfFamily(string property)
        {
            return property.StartsWith("LoadCase") || property.StartsWith("LoadCombination") || property.StartsWith("LoadSuperposition")
                || property == "CombinationCriterion" || property == "LeadingResultCriterion";
        }

        private static object ValueFor(Type type, int n)
        {
            if (type == typeof(int))
                return n;
            if (type == typeof(double))
                return n + 0.25;
            if (type == typeof(string))
                return "name " + n;
            if (type.IsEnum)
                return Enum.GetValues(type).GetValue(1);
            if (type == typeof(List<LoadCaseFactor>))
                return new List<LoadCaseFactor> { new LoadCaseFactor { LoadCaseNumber = n, Gamma = 1.35, Psi = 0.7 } };
            throw new NotSupportedException(type.Name);
        }
    }
}
