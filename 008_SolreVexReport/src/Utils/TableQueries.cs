/*
 * Builds a LINQ expression tree that filters, groups and sorts table rows, where each row is an
 * XElement and each column is one of its attributes. BuildSingleTableQuery is the entry point.
 * Without group-bys it wraps the source expression in a Where built from the layout's effective
 * filters, then in OrderBy/ThenBy calls. With group-bys it splits rows into group entries level by
 * level, filters each leaf group on its own, concatenates the leaves in order and then sorts. Each
 * group entry pairs a live IQueryable, executed while building to count groups and find extremum
 * values, with an expression for the same rows that goes into the returned query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;
using SolreVex.Report.LayoutElements;
using SolreVex.Report.Utils;
using SolreVex.Report.UserModifications;
using SolreVex.Utensils;
using SolreVex.Report.TableFormat;

namespace SolreVex.Report.Utils
{
    static class TableQueries
    {
        /// <summary>
        /// Holds the extreme value that one Minimum, Maximum, MinimumAbsolute or MaximumAbsolute
        /// filter compares against. GetExtremaForFilters sets only the property matching that
        /// filter's condition; null means no numeric value was found.
        /// </summary>
        private class ColumnExtrema
        {
            public double? MinValue { get; set; }
            public double? MaxValue { get; set; }
            public double? AbsMinValue { get; set; }
            public double? AbsMaxValue { get; set; }
        }

        /// <summary>
        /// Builds the numeric test for one filter on the attribute's string value: a non-empty
        /// check joined with AndAlso to a comparison on the value parsed as double. filterMinMax is
        /// read only by the four extremum conditions, so it may be null for all others.
        /// </summary>
        private static Expression ConditionForNumber(TableFilter filter, Expression expLeft, ColumnExtrema filterMinMax)
        {
            // construct expression for .Value != string.Empty, to filter out groups that have no values
            Expression expNotEmpty = Expression.NotEqual(expLeft, Expression.Constant(string.Empty));

            // The non-empty test above keeps the original string expression, because expLeft is
            // replaced here by a double.Parse conversion that would throw on an empty string.
            expLeft = Expression.Convert(expLeft, typeof(double), typeof(double).GetMethod("Parse", new Type[] { typeof(string) }));

            Expression expConditionWithoutEmpty = null;
            // Open range excludes both bounds: with lower "1" and upper "5", the value 5 fails and
            // 3 passes. Both bounds are parsed once here, while the tree is built, not per row.
            if (filter.CompareCondition == CompareCondition.InOpenRange)
            {
                Expression expRight2 = Expression.Constant(double.Parse(filter.FilterUpperValue), typeof(double));
                Expression expRight1 = Expression.Constant(double.Parse(filter.FilterLowerValue), typeof(double));
                Expression expCondition2 = Expression.LessThan(expLeft, expRight2);
                Expression expCondition1 = Expression.GreaterThan(expLeft, expRight1);
                // Expression.And on two bool operands is a logical AND without short-circuit; both
                // comparisons are cheap and cannot throw once the value has parsed.
                expConditionWithoutEmpty = Expression.And(expCondition2, expCondition1);
            }
            else if (filter.CompareCondition == CompareCondition.InClosedRange)
            {
                Expression expRight2 = Expression.Constant(double.Parse(filter.FilterUpperValue), typeof(double));
                Expression expRight1 = Expression.Constant(double.Parse(filter.FilterLowerValue), typeof(double));
                Expression expCondition2 = Expression.LessThanOrEqual(expLeft, expRight2);
                Expression expCondition1 = Expression.GreaterThanOrEqual(expLeft, expRight1);
                expConditionWithoutEmpty = Expression.And(expCondition2, expCondition1);
            }
            else if (filter.CompareCondition == CompareCondition.Minimum)
            {
                // Keeps only rows equal to the column minimum computed beforehand, so several rows
                // may match when they tie at that value.
                if (filterMinMax.MinValue != null)
                {
                    Expression expRight = Expression.Constant((double)filterMinMax.MinValue, typeof(double));
                    expConditionWithoutEmpty = Expression.Equal(expLeft, expRight);
                }
                else
                {
                    // With no minimum found, typically because no row had a usable number, the
                    // filter does not restrict anything beyond the non-empty check.
                    expConditionWithoutEmpty = Expression.Constant(true);
                }
            }
            else if (filter.CompareCondition == CompareCondition.Maximum)
            {
                if (filterMinMax.MaxValue != null)
                {
                    Expression expRight = Expression.Constant((double)filterMinMax.MaxValue, typeof(double));
                    expConditionWithoutEmpty = Expression.Equal(expLeft, expRight);
                }
                else
                {
                    expConditionWithoutEmpty = Expression.Constant(true);
                }
            }
            else if (filter.CompareCondition == CompareCondition.MinimumAbsolute)
            {
                // Matches both signs of the smallest absolute value: with AbsMinValue 2, the rows
                // holding 2 and -2 both pass.
                if (filterMinMax.AbsMinValue != null)
                {
                    Expression expRightUpper = Expression.Constant((double)filterMinMax.AbsMinValue, typeof(double));
                    Expression expRightLower = Expression.Constant(-(double)filterMinMax.AbsMinValue, typeof(double));
                    expConditionWithoutEmpty = Expression.Or(Expression.Equal(expLeft, expRightUpper), Expression.Equal(expLeft, expRightLower));
                }
                else
                {
                    expConditionWithoutEmpty = Expression.Constant(true);
                }
            }
            else if (filter.CompareCondition == CompareCondition.MaximumAbsolute)
            {
                if (filterMinMax.AbsMaxValue != null)
                {
                    Expression expRightUpper = Expression.Constant((double)filterMinMax.AbsMaxValue, typeof(double));
                    Expression expRightLower = Expression.Constant(-(double)filterMinMax.AbsMaxValue, typeof(double));
                    expConditionWithoutEmpty = Expression.Or(Expression.Equal(expLeft, expRightUpper), Expression.Equal(expLeft, expRightLower));
                }
                else
                {
                    expConditionWithoutEmpty = Expression.Constant(true);
                }
            }
            else
            {
                // The remaining conditions compare against a single value, parsed with the current
                // culture just like the row values.
                Expression expRight = Expression.Constant(double.Parse(filter.ComparedValue), typeof(double));

                if (filter.CompareCondition == CompareCondition.Greater)
                {
                    expConditionWithoutEmpty = Expression.GreaterThan(expLeft, expRight);
                }
                else if (filter.CompareCondition == CompareCondition.GreaterEqual)
                {
                    expConditionWithoutEmpty = Expression.GreaterThanOrEqual(expLeft, expRight);
                }
                else if (filter.CompareCondition == CompareCondition.Equal)
                {
                    expConditionWithoutEmpty = Expression.Equal(expLeft, expRight);
                }
                else if (filter.CompareCondition == CompareCondition.NotEqual)
                {
                    expConditionWithoutEmpty = Expression.NotEqual(expLeft, expRight);
                }
                else if (filter.CompareCondition == CompareCondition.LessEqual)
                {
                    expConditionWithoutEmpty = Expression.LessThanOrEqual(expLeft, expRight);
                }
                else if (filter.CompareCondition == CompareCondition.Less)
                {
                    expConditionWithoutEmpty = Expression.LessThan(expLeft, expRight);
                }
            }

            // AndAlso short-circuits, so rows with an empty value are rejected before double.Parse
            // runs on them.
            return Expression.AndAlso(expNotEmpty, expConditionWithoutEmpty);
        }

        /// <summary>
        /// Builds a string test on the trimmed attribute value for Contains, Equal or NotEqual; for
        /// any other condition it returns null.
        /// </summary>
        private static Expression ConditionForText(TableFilter filter, Expression expLeft)
        {
            // Remove unnecessary tabulator and breakline
            MethodInfo methodInfoTrim = typeof(string).GetMethod("Trim", new Type[] { });
            // Trim removes surrounding whitespace, so a value written as "  abc\n" compares equal
            // to "abc".
            expLeft = Expression.Call(expLeft, methodInfoTrim);

            Expression expCondition = null;
            if (filter.CompareCondition == CompareCondition.Contains)
            {
                // string.Contains compares ordinally and is case-sensitive, so "Abc" does not
                // contain "a".
                MethodInfo methodInfoContains = typeof(string).GetMethod("Contains", new Type[] { typeof(string) });
                ConstantExpression expRight = Expression.Constant(filter.ComparedValue, typeof(string));
                expCondition = Expression.Call(expLeft, methodInfoContains, expRight);
            }
            else if (filter.CompareCondition == CompareCondition.Equal)
            {
                Expression expRight = Expression.Constant(filter.ComparedValue, typeof(string));
                // Expression.Equal on strings uses the string equality operator, which compares
                // values ordinally rather than references.
                expCondition = Expression.Equal(expLeft, expRight);
            }
            else if (filter.CompareCondition == CompareCondition.NotEqual)
            {
                Expression expRight = Expression.Constant(filter.ComparedValue, typeof(string));
                expCondition = Expression.NotEqual(expLeft, expRight);
            }

            return expCondition;
        }

        /// <summary>
        /// Tests whether MixedData.Parse, applied to the attribute's string value, reports the
        /// given genre in its DataType property.
        /// </summary>
        private static Expression ConditionForDataGenre(TableFilter filter, Expression expLeft, DataGenre dataGenre)
        {
            MethodInfo methodInfoParse = typeof(MixedData).GetMethod("Parse", new Type[] { typeof(string) });
            MemberExpression expLeftWithDataGenre = Expression.Property(
                Expression.Convert(expLeft, typeof(MixedData), methodInfoParse), "DataType");

            ConstantExpression expRight = Expression.Constant(dataGenre, typeof(DataGenre));

            return Expression.Equal(expLeftWithDataGenre, expRight);
        }

        /// <summary>
        /// Builds a test that the attribute value is empty once surrounding whitespace is trimmed.
        /// </summary>
        private static Expression ConditionForEmptyString(Expression expLeft)
        {
            // Remove unnecessary tabulator and breakline
            MethodInfo methodInfoTrim = typeof(string).GetMethod("Trim", new Type[] { });
            expLeft = Expression.Call(expLeft, methodInfoTrim);

            return Expression.Equal(expLeft, Expression.Constant(string.Empty));
        }

        /// <summary>
        /// Builds the complete predicate for one filter: the attribute must exist, and the
        /// condition chosen by the filter's column kind must hold for its value.
        /// </summary>
        private static Expression FilterToWhereExpression(ParameterExpression paraexpData, TableFilter tableFilter, string columnName, ColumnExtrema filterMinMax)
        {
            // build x.Attribute("") != null 
            UnaryExpression attributeName = Expression.Convert(Expression.Constant(columnName, typeof(string)), typeof(XName));
            // The string column name becomes an XName through XName's implicit conversion, which
            // Expression.Convert picks up as the conversion method.
            MethodInfo methodInfoAttribute = typeof(XElement).GetMethod("Attribute", new Type[] { typeof(XName) });
            MethodCallExpression expAttribute = Expression.Call(paraexpData, methodInfoAttribute, attributeName);
            Expression expValue = Expression.Property(expAttribute, "Value");
            // AndAlso in the return keeps Value from being read on a missing attribute; such rows
            // simply fail the filter.
            BinaryExpression expNotEmpty = Expression.NotEqual(expAttribute, Expression.Constant(null));

            Expression expCompare = null;
            if (tableFilter.ColumnKind == ColumnKind.Number)
            {
                expCompare = ConditionForNumber(tableFilter, expValue, filterMinMax);
            }
            else if (tableFilter.ColumnKind == ColumnKind.Text)
            {
                expCompare = ConditionForText(tableFilter, expValue);
            }
            else if (tableFilter.ColumnKind == ColumnKind.Mixed)
            {
                // For mixed columns these three conditions are treated as text tests, so "Equal 5"
                // compares the trimmed string with "5" rather than parsing a number.
                if (tableFilter.CompareCondition == CompareCondition.Contains
                    || tableFilter.CompareCondition == CompareCondition.Equal
                    || tableFilter.CompareCondition == CompareCondition.NotEqual)
                {
                    expCompare = ConditionForText(tableFilter, expValue);
                }
                else
                {
                    // The genre test comes first under AndAlso, so only values MixedData reports
                    // as numeric reach the double.Parse inside the number condition.
                    expCompare = Expression.AndAlso(
                        ConditionForDataGenre(tableFilter, expValue, DataGenre.Numeric),
                        ConditionForNumber(tableFilter, expValue, filterMinMax)
                    );
                }
            }

            return Expression.AndAlso(expNotEmpty, expCompare);
        }

        /// <summary>
        /// Combines one predicate per filter into a single bool expression. minMaxFilters must be
        /// parallel to tableFilters, same count and order, as GetExtremaForFilters produces from
        /// the same effective filter list.
        /// </summary>
        private static Expression ConstructWhereCondition(ParameterExpression paraexpData, List<TableFilter> tableFilters, List<ColumnExtrema> minMaxFilters)
        {
            if (tableFilters.IsNullOrEmpty())
            {
                // With no filters every row passes.
                return Expression.Constant(true, typeof(bool));
            }

            Expression expression = null;
            List<Expression> list = new List<Expression>();
            for (int i = 0; i < tableFilters.Count; i++)
            {
                TableFilter tableFilter = tableFilters[i];
                Expression expIndividualFilter = FilterToWhereExpression(paraexpData, tableFilter, tableFilter.ColumnName, minMaxFilters[i]);
                list.Add(expIndividualFilter);
                // Filters are joined strictly left to right using the previous filter's
                // LogicOperation, with no precedence: filters A (And), B (Or), C yield (A & B) |
                // C.
                if (i == 0)
                {
                    expression = expIndividualFilter;
                }
                else if (tableFilters[i - 1].LogicOperation == LogicOperation.And)
                {
                    expression = Expression.And(expression, expIndividualFilter);
                }
                else if (tableFilters[i - 1].LogicOperation == LogicOperation.Or)
                {
                    expression = Expression.Or(expression, expIndividualFilter);
                }
            }

            return expression;
        }

        /// <summary>
        /// Returns a typed key-selector lambda over one column: string for text, double via
        /// double.Parse for numbers, MixedData for mixed columns. The lambda's declared type is
        /// what allows ExpressGroupByCommonValue to cast it with as to
        /// Expression&lt;Func&lt;XElement, TKey&gt;&gt;.
        /// </summary>
        private static Expression PickColumnExpression(ParameterExpression expressionInstance, string columnName, ColumnKind columnKind)
        {
            UnaryExpression expAttributeName = Expression.Convert(Expression.Constant(columnName, typeof(string)), typeof(XName));
            MethodInfo methodInfoAttribute = typeof(XElement).GetMethod("Attribute", new Type[] { typeof(XName) });
            Expression expValue = Expression.Call(expressionInstance, methodInfoAttribute, expAttributeName);

            Type typeConvert = typeof(string);
            if (columnKind == ColumnKind.Text)
            {
                expValue = Expression.Property(expValue, "Value");
            }
            else if (columnKind == ColumnKind.Number)
            {
                typeConvert = typeof(double);
                MemberExpression expValueString = Expression.Property(expValue, "Value");
                MethodInfo methodInfoParse = typeof(double).GetMethod("Parse", new Type[] { typeof(string) });
                expValue = Expression.Convert(expValueString, typeof(double), methodInfoParse);
            }
            else if (columnKind == ColumnKind.Mixed)
            {
                typeConvert = typeof(MixedData);
                // For mixed columns the XAttribute itself, not its Value, is passed to
                // MixedData.Parse.
                MethodInfo methodInfo = typeof(MixedData).GetMethod("Parse", new Type[] { typeof(XAttribute) });
                expValue = Expression.Convert(expValue, typeof(MixedData), methodInfo);
            }

            // expValue already has typeConvert as its type for the three handled kinds, so this
            // conversion leaves the value unchanged.
            Expression expConvert = Expression.Convert(expValue, typeConvert);
            Expression expression;
            if (columnKind == ColumnKind.Number)
            {
                // The lambda's return type must match the key type given to OrderBy, ThenBy or
                // GroupBy, which ConvertTableColumnTypeToType supplies separately.
                expression = Expression.Lambda<Func<XElement, double>>(expConvert, expressionInstance);
            }
            else if (columnKind == ColumnKind.Mixed)
            {
                expression = Expression.Lambda<Func<XElement, MixedData>>(expConvert, expressionInstance);
            }
            else
            {
                expression = Expression.Lambda<Func<XElement, string>>(expConvert, expressionInstance);
            }

            return expression;
        }

        /// <summary>
        /// Maps a column kind to the key type used as the second generic argument of
        /// Queryable.OrderBy, ThenBy and GroupBy; it must agree with the lambda type from
        /// PickColumnExpression. Other kinds give null.
        /// </summary>
        private static Type ConvertTableColumnTypeToType(ColumnKind enumColumnType)
        {
            if (enumColumnType == ColumnKind.Number)
            {
                return typeof(double);
            }

            if (enumColumnType == ColumnKind.Text)
            {
                return typeof(string);
            }

            if (enumColumnType == ColumnKind.Mixed)
            {
                return typeof(MixedData);
            }

            return null;
        }

        /// <summary>
        /// Returns the Queryable method name for the first sort key; Expression.Call looks the
        /// method up by this name.
        /// </summary>
        private static string SortDirectionToOrderBy(SortDirection sortDirection)
        {
            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    return "OrderBy";
                case SortDirection.Descending:
                    return "OrderByDescending";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the Queryable method name for every sort key after the first, so earlier keys
        /// keep precedence.
        /// </summary>
        private static string SortDirectionToThenBy(SortDirection sortDirection)
        {
            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    return "ThenBy";
                case SortDirection.Descending:
                    return "ThenByDescending";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Computes one ColumnExtrema per effective filter, in the same order, by running queries
        /// against tableData immediately. Filters that are not extremum conditions get a null
        /// entry, which keeps the list index-aligned with the filters.
        /// </summary>
        private static List<ColumnExtrema> GetExtremaForFilters(IQueryable<XElement> tableData, Table tableLayout)
        {
            List<ColumnExtrema> extrema = new List<ColumnExtrema>();

            foreach (var f in tableLayout.GetEffectiveFilters())
            {
                ColumnExtrema col = null;
                if (f.CompareCondition == CompareCondition.Minimum
                    || f.CompareCondition == CompareCondition.Maximum
                    || f.CompareCondition == CompareCondition.MinimumAbsolute
                    || f.CompareCondition == CompareCondition.MaximumAbsolute)
                {
                    // Copying the filter's fields into locals gives the query lambdas captured
                    // values of their own.
                    var columnName = f.ColumnName;
                    var columnKind = f.ColumnKind;
                    // Rows without the attribute or with an empty value are left out before any
                    // parsing. For values "3", "-7", "" and "5": Min -7, Max 5, absolute Min 3,
                    // absolute Max 7.
                    var query = tableData.Where(xe => xe.Attribute(columnName) != null && xe.Attribute(columnName).Value != string.Empty);
                    col = new ColumnExtrema();
                    if (columnKind == ColumnKind.Number)
                    {
                        if (f.CompareCondition == CompareCondition.Minimum)
                        {
                            // Parsing is not guarded here, so every present value in a number
                            // column must parse. Min on a sequence with no rows gives null for a
                            // nullable double.
                            col.MinValue = query.Min(xe => (double?)double.Parse(xe.Attribute(columnName).Value));
                        }
                        else if (f.CompareCondition == CompareCondition.Maximum)
                        {
                            col.MaxValue = query.Max(xe => (double?)double.Parse(xe.Attribute(columnName).Value));
                        }
                        if (f.CompareCondition == CompareCondition.MinimumAbsolute)
                        {
                            // The absolute minimum is the smallest Math.Abs of the parsed values;
                            // ConditionForNumber then matches both the positive and negative form.
                            col.AbsMinValue = query.Min(xe => (double?)Math.Abs(double.Parse(xe.Attribute(columnName).Value)));
                        }
                        else if (f.CompareCondition == CompareCondition.MaximumAbsolute)
                        {
                            col.AbsMaxValue = query.Max(xe => (double?)Math.Abs(double.Parse(xe.Attribute(columnName).Value)));
                        }
                    }
                    else if (columnKind == ColumnKind.Mixed)
                    {
                        // Mixed columns can hold non-numeric values, so the whole of tableData is
                        // scanned and only values that double.TryParse accepts are collected.
                        List<double> values = new List<double>();
                        foreach(var xe in tableData)
                        {
                            var xa = xe.Attribute(columnName);
                            double v;
                            if(xa != null)
                            {
                                if(double.TryParse(xa.Value, out v))
                                {
                                    values.Add(v);
                                }
                            }
                        }
                        // When no value parses, col keeps all properties null and
                        // ConditionForNumber turns the filter into a constant true.
                        if(values.Count > 0)
                        {
                            if (f.CompareCondition == CompareCondition.Minimum)
                            {
                                col.MinValue = values.Min();
                            }
                            else if (f.CompareCondition == CompareCondition.Maximum)
                            {
                                col.MaxValue = values.Max();
                            }
                            if (f.CompareCondition == CompareCondition.MinimumAbsolute)
                            {
                                col.AbsMinValue = values.Min((double n) => Math.Abs(n));
                            }
                            else if (f.CompareCondition == CompareCondition.MaximumAbsolute)
                            {
                                col.AbsMaxValue = values.Max((double n) => Math.Abs(n));
                            }
                        }
                    }
                }
                // col is added even when null so each entry stays at the index of its filter.
                extrema.Add(col);
            }

            return extrema;
        }

        /// <summary>
        /// Appends one Queryable.Where call built from all effective filters to expQuery. tableData
        /// must hold the same rows that expQuery describes, because the extrema are computed from
        /// it.
        /// </summary>
        private static Expression ExpressFilters(IQueryable<XElement> tableData, Table tableLayout, ParameterExpression pe, Expression expQuery)
        {
            // Extrema are computed from the rows passed in, so for a group the minimum or maximum
            // is that group's own, not the table's.
            List<ColumnExtrema> minMaxFilters = GetExtremaForFilters(tableData, tableLayout);
            var whereCondition = ConstructWhereCondition(pe, tableLayout.GetEffectiveFilters(), minMaxFilters);
            Expression whereLambda = Expression.Lambda<Func<XElement, bool>>(whereCondition, pe);
            // The generic Where is resolved on Queryable with the row type XElement and applied to
            // the current expression, not to tableData.Expression.
            expQuery = Expression.Call(typeof(Queryable), "Where", new[] { tableData.ElementType }, expQuery, whereLambda);
            return expQuery;
        }

        /// <summary>
        /// Wraps expQuery in one ordering call per effective sort, the first as OrderBy or
        /// OrderByDescending and the rest as ThenBy or ThenByDescending.
        /// </summary>
        private static Expression ExpressSorts(IQueryable<XElement> tableData, Table tableLayout, ParameterExpression pe, Expression expQuery)
        {
            List<TableSort> tableSorts = tableLayout.GetEffectiveSorts();
            for (int i = 0; i < tableSorts.Count; i++)
            {
                Expression expLambda = PickColumnExpression(pe, tableSorts[i].ColumnName, tableSorts[i].ColumnKind);
                // Only the first sort may use OrderBy; using it again later would discard the
                // earlier ordering instead of refining it.
                String strOrderCommand = (i == 0 ? SortDirectionToOrderBy(tableSorts[i].SortDirection) : SortDirectionToThenBy(tableSorts[i].SortDirection));

                // This type must equal the return type of expLambda, otherwise Expression.Call
                // finds no matching generic method.
                Type typeKeySelector = ConvertTableColumnTypeToType(tableSorts[i].ColumnKind);

                // Construct the expression tree
                expQuery = Expression.Call(typeof(Queryable), strOrderCommand, new[] { tableData.ElementType, typeKeySelector }, expQuery, expLambda);
            }

            return expQuery;
        }

        /// <summary>
        /// One group of rows in two forms: a live query used while building, and an expression
        /// describing the same rows that ends up in the result.
        /// </summary>
        private class GroupEntry
        {
            /// <summary>
            /// Executed during building, to count groups and to compute extrema for filters.
            /// </summary>
            public IQueryable<XElement> Queryable;
            /// <summary>
            /// Embedded in the returned expression tree; must describe the same rows as Queryable,
            /// in the same order.
            /// </summary>
            public Expression Expression;
        }

        /// <summary>
        /// Splits a parent entry into one entry per distinct key value of the column, each keeping
        /// its group's rows.
        /// </summary>
        private static List<GroupEntry> ExpressGroupByCommonValue<TKey>(TableGroupBy groupBy, ParameterExpression pe, GroupEntry parentEntry)
        {
            String strGrouped = groupBy.ColumnName;
            ColumnKind iColumnKind = groupBy.ColumnKind;

            // The cast yields the typed lambda only when TKey matches the type
            // PickColumnExpression chose for the column kind, which BuildGroupEntries ensures.
            var temp = PickColumnExpression(pe, strGrouped, iColumnKind) as Expression<Func<XElement, TKey>>;
            IQueryable<IGrouping<TKey, XElement>> expGroupGroup = parentEntry.Queryable.GroupBy(temp);

            // Build LINQ 2 XML GroupBy() method results
            Expression expGroupKey = PickColumnExpression(pe, strGrouped, iColumnKind);
            Type typeKeySelector = ConvertTableColumnTypeToType(iColumnKind);
            // The same GroupBy is rebuilt as an expression over the parent's expression, so the
            // final query can reproduce each group by its position.
            MethodCallExpression expGroup = Expression.Call(
                typeof(Queryable), "GroupBy", new[] { typeof(XElement), typeKeySelector }, parentEntry.Expression, expGroupKey);

            List<GroupEntry> groupEntries = new List<GroupEntry>();

            // The group count comes from running the live grouping; each group found gets one
            // entry.
            for (int i = 0; i < expGroupGroup.Count(); i++)
            {
                ConstantExpression expi = Expression.Constant(i);

                // Group i is addressed by ElementAt(i); pairing it with the live group i relies on
                // both groupings producing groups in the same order from the same rows.
                MethodCallExpression expIGrouping = Expression.Call(
                    typeof(Queryable), "ElementAt", new[] { typeof(IGrouping<TKey, XElement>) }, expGroup, expi);

                MethodCallExpression expAsQueryable = Expression.Call(
                    typeof(Queryable), "AsQueryable", new[] { typeof(XElement) }, expIGrouping);

                GroupEntry entry = new GroupEntry()
                {
                    Queryable = expGroupGroup.ElementAt(i).AsQueryable(),
                    Expression = expAsQueryable
                };
                groupEntries.Add(entry);
            }

            return groupEntries;
        }

        /// <summary>
        /// Splits a parent entry into exactly two entries: rows whose value is at most the
        /// threshold and rows above it.
        /// </summary>
        private static List<GroupEntry> ExpressGroupByThreshold<TKey>(TableGroupBy groupBy, ParameterExpression pe, GroupEntry parentEntry)
        {
            UnaryExpression expAttributeName = Expression.Convert(Expression.Constant(groupBy.ColumnName, typeof(string)), typeof(XName));
            MethodInfo methodInfoAttribute = typeof(XElement).GetMethod("Attribute", new Type[] { typeof(XName) });
            Expression expValue = Expression.Property(Expression.Call(pe, methodInfoAttribute, expAttributeName), "Value");

            Expression expLeft = null;
            ConstantExpression expRight = null;

            // Number keys compare parsed doubles: with threshold "10", values 4 and 10 go to the
            // first entry and 12 to the second.
            if (typeof(TKey) == typeof(double))
            {
                expLeft = Expression.Convert(expValue, typeof(double), typeof(double).GetMethod("Parse", new Type[] { typeof(string) }));
                expRight = Expression.Constant(double.Parse(groupBy.ComparedValue), typeof(double));
            }
            else
            {
                MethodInfo methodInfoTrim = typeof(string).GetMethod("Trim", new Type[] { });
                MethodInfo methodInfoCompare = typeof(string).GetMethod("Compare", new Type[] { typeof(string), typeof(string) });
                // Other keys compare the trimmed string with string.Compare, which is
                // culture-sensitive, against 0: with threshold "m", "apple" goes to the first
                // entry and "pear" to the second.
                expLeft = Expression.Call(methodInfoCompare, Expression.Call(expValue, methodInfoTrim), Expression.Constant(groupBy.ComparedValue, typeof(string)));
                expRight = Expression.Constant(0);
            }

            // The two conditions are complementary, so each row with a readable value lands in
            // exactly one of the two entries.
            Expression expConditionLessThanOrEqual = Expression.LessThanOrEqual(expLeft, expRight);
            Expression expConditionGreaterThan = Expression.GreaterThan(expLeft, expRight);

            var expressionLessThanOrEqual = Expression.Lambda<Func<XElement, bool>>(expConditionLessThanOrEqual, pe);
            var expressionGreaterThan = Expression.Lambda<Func<XElement, bool>>(expConditionGreaterThan, pe);

            MethodCallExpression expQueryLessThanOrEqual = Expression.Call(
                    typeof(Queryable), "Where", new[] { typeof(XElement) }, parentEntry.Expression, expressionLessThanOrEqual);

            MethodCallExpression expQueryGreaterThan = Expression.Call(
                    typeof(Queryable), "Where", new[] { typeof(XElement) }, parentEntry.Expression, expressionGreaterThan);

            // The live queries use the same lambdas as the expressions, so both forms select the
            // same rows.
            IQueryable<XElement> newtableDataLessThanOrEqual = parentEntry.Queryable.Where(expressionLessThanOrEqual);
            IQueryable<XElement> newtableDataGreaterThan = parentEntry.Queryable.Where(expressionGreaterThan);

            // Both entries are returned even when one is empty, so each threshold level doubles
            // the number of entries.
            return new List<GroupEntry>()
            {
                new GroupEntry()
                {
                    Queryable = newtableDataLessThanOrEqual,
                    Expression = expQueryLessThanOrEqual
                },
                new GroupEntry()
                {
                    Queryable = newtableDataGreaterThan,
                    Expression = expQueryGreaterThan
                }
            };
        }

        /// <summary>
        /// Applies one group-by level to every parent entry and flattens the children in parent
        /// order, so nested levels yield groups ordered by parent first and child second.
        /// </summary>
        private static List<GroupEntry> BuildGroupEntries<TKey>(Table tableLayout, TableGroupBy groupBy, ParameterExpression pe, List<GroupEntry> parentEntries)
        {
            List<GroupEntry> entries = new List<GroupEntry>();

            String strGrouped = groupBy.ColumnName;
            ColumnKind iColumnKind = groupBy.ColumnKind;

            Expression extGroupKey = PickColumnExpression(pe, strGrouped, iColumnKind);
            // TKey is passed down unchanged so the typed key selector matches the column kind
            // chosen by the caller.
            foreach (var parentEntry in parentEntries)
            {
                if (groupBy.GroupByOperator == GroupByOperator.CommonValue)
                {
                    List<GroupEntry> subEntries = ExpressGroupByCommonValue<TKey>(groupBy, pe, parentEntry);
                    entries.AddRange(subEntries);
                }
                else if (groupBy.GroupByOperator == GroupByOperator.Threshold)
                {
                    List<GroupEntry> subEntries = ExpressGroupByThreshold<TKey>(groupBy, pe, parentEntry);
                    entries.AddRange(subEntries);
                }
            }
            return entries;
        }

        /// <summary>
        /// Expands group-bys level by level into leaf entries, filters each leaf separately, and
        /// joins the leaves with Concat into one flat sequence ordered group by group.
        /// </summary>
        private static Expression ExpressGroupBysWithFilters(IQueryable<XElement> tableData, Table tableLayout, ParameterExpression pe, Expression expQuery)
        {
            List<GroupEntry> parentEntries = new List<GroupEntry>();
            // The whole table is the single root entry the first level splits.
            parentEntries.Add(new GroupEntry()
            {
                Queryable = tableData,
                Expression = expQuery,
            });

            List<TableGroupBy> groupBys = tableLayout.GetEffectiveGroupBys();
            // Each level replaces the list of parents with all their children: threshold then a
            // common value with three distinct values per half gives 2 and then up to 6 entries.
            for (int j = 0; j < groupBys.Count; j++)
            {
                TableGroupBy groupBy = groupBys[j];
                List<GroupEntry> newParentEntries = new List<GroupEntry>();

                // TKey must match the lambda type PickColumnExpression builds for the kind: double
                // for numbers, MixedData for mixed, string otherwise.
                if (groupBy.ColumnKind == ColumnKind.Number)
                {
                    List<GroupEntry> entries = BuildGroupEntries<double>(tableLayout, groupBy, pe, parentEntries);
                    newParentEntries.AddRange(entries);
                }
                else if (groupBy.ColumnKind == ColumnKind.Mixed)
                {
                    List<GroupEntry> entries = BuildGroupEntries<MixedData>(tableLayout, groupBy, pe, parentEntries);
                    newParentEntries.AddRange(entries);
                }
                else
                {
                    List<GroupEntry> entries = BuildGroupEntries<String>(tableLayout, groupBy, pe, parentEntries);
                    newParentEntries.AddRange(entries);
                }
                parentEntries = newParentEntries;
            }

            // When no entries remain, the loop does not run and expQuery is returned as passed in.
            for (int i = 0; i < parentEntries.Count; i++)
            {
                Expression newQuery;
                if(tableLayout.HasEffectiveFilters())
                {
                    // Each leaf is filtered against its own live rows, so extremum filters keep
                    // that group's own extreme rows.
                    newQuery = ExpressFilters(parentEntries[i].Queryable, tableLayout, pe, parentEntries[i].Expression);
                }
                else
                {
                    newQuery = parentEntries[i].Expression;
                }
                if (i == 0)
                {
                    expQuery = newQuery;
                }
                else
                {
                    // Concat preserves order, so rows of earlier groups come before rows of later
                    // groups.
                    expQuery = Expression.Call(
                        typeof(Queryable),
                        "Concat",
                        new[] { typeof(XElement) },
                        expQuery,
                        newQuery);
                }
            }

            return expQuery;
        }

        /// <summary>
        /// Returns the query expression for one table layout without running it, though extrema and
        /// group counts are queried from tableData while it is built.
        /// </summary>
        public static Expression BuildSingleTableQuery(IQueryable<XElement> tableData, Table tableLayout)
        {
            // Runs before any effective filter, sort or group-by list of the layout is read below.
            tableLayout.CollectColumnNames();

            // One parameter is shared by every lambda built here; each lambda declares it as its
            // own parameter, so reuse is valid.
            ParameterExpression pe = Expression.Parameter(typeof(XElement), "data");
            // Building starts from the source's own expression, so each step wraps a further
            // Queryable call around it.
            Expression expQuery = tableData.Expression;

            if (tableLayout.HasEffectiveGroupBys())
            {
                // construct query containing group structures
                expQuery = ExpressGroupBysWithFilters(tableData, tableLayout, pe, expQuery);

                // Sorting comes after the groups are concatenated, so it orders the whole
                // concatenated sequence.
                if (tableLayout.HasEffectiveSorts())
                {
                    expQuery = ExpressSorts(tableData, tableLayout, pe, expQuery);
                }
            }
            else
            {
                // conventional sorting and filtering

                if (tableLayout.HasEffectiveFilters())
                {
                    // Filters are applied before sorting, so extrema and the Where see the
                    // unsorted rows.
                    expQuery = ExpressFilters(tableData, tableLayout, pe, expQuery);
                }

                if (tableLayout.HasEffectiveSorts())
                {
                    expQuery = ExpressSorts(tableData, tableLayout, pe, expQuery);
                }
            }

            return expQuery;
        }
    }
}
