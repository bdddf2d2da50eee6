/*
 * Builds WPF geometry for a dimension between two points. An elevation draws a triangle marker and
 * a label for each tag distance. A linear dimension draws a main line, two-headed arrows or
 * projection lines with optional diagonal slashes, and a label for each gap between consecutive
 * tag distances. DrawSelf asks GetDimensionGeoGroup for three geometry groups (lines, slashes,
 * texts), styles each with its own pen and brush, and moves the whole result sideways by the
 * configured normal offset. A linear dimension is laid out along the positive x-axis from the
 * origin; TransfromDimension supplies the rotation and translation into place and may rewrite a
 * copy of the tags to measure from the other end. After GetDimensionPath creates the parts,
 * ShiftTexts can move labels that do not fit their gap, nudge neighbours, hang labels on leader
 * lines and add braces over merged labels, before CopyGeoPartsToGroups sorts every part into the
 * three groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SolreVex.Grafix {
    /// <summary>
    /// All settings are set only in the constructor, and each DrawSelf call rebuilds every geometry
    /// from them, so nothing from an earlier draw is carried over.
    /// </summary>
    internal class Dimension : IGrafix {
        /// <summary>
        /// Multiplier on the line pen thickness for the slash pen, so slashes are stroked twice as
        /// thick as the dimension line.
        /// </summary>
        private const double SlashThicknessFactor = 2d;
        /// <summary>
        /// Length of each slash half as a fraction of TagHeight; TagHeight 10 at sizeFactor 1 gives
        /// halves 7 long on the 45-degree diagonal, about 4.95 in x and in y.
        /// </summary>
        private const double SlashHeightScale = 0.7d;
        /// <summary>
        /// Gap between a label and the line under it, and between a moved label and a projection
        /// line, as a fraction of TextSize; TextSize 12 at sizeFactor 1 gives 1.2.
        /// </summary>
        private const double TextOffsetOverTextSize = 0.1d;
        private const Boolean UseLeaderLines = true;
        private const Boolean UseBraces = true;
        /// <summary>
        /// Brace arc radius as a fraction of TextSize; TextSize 12 at sizeFactor 1 gives 2.4.
        /// </summary>
        private const double BraceRadiusOverTextSize = 0.2d;

        private Point PointStart { get; set; }

        private Point PointEnd { get; set; }

        private Color ColorStroke { get; set; }

        private Color ColorFill { get; set; }

        /// <summary>
        /// Elevation takes its own path and Arrow draws arrows; every other type gets projection
        /// lines, Italics also gets slashes, and only Italics and Simple labels can be shifted.
        /// </summary>
        private DimensionType DimType { get; set; }

        /// <summary>
        /// Distance, times sizeFactor, by which the main line reaches past both ends of the
        /// start-to-end span.
        /// </summary>
        private Double DeltaSize { get; set; }

        /// <summary>
        /// Length of a projection line on its upper side, or its lower side when Height is
        /// negative; it also sizes slashes, arrow heads and elevation triangles.
        /// </summary>
        private Double TagHeight { get; set; }
            
        /// <summary>
        /// Optional length of the projection line on its other side; when null, TagHeight is used
        /// on both sides, and a negative value swaps which side gets TagHeight.
        /// </summary>
        private Double? Height { get; set; }

        /// <summary>
        /// Distances along the dimension, one per projection line; labels show differences between
        /// consecutive entries, so n tags give n - 1 labels.
        /// </summary>
        private List<Double> Tags { get; set; }

        /// <summary>
        /// When set, replaces numeric labels: name j labels the gap between tag j and tag j + 1,
        /// gaps past the end of the list get no label, and merging is off.
        /// </summary>
        private List<String> TagNames { get; set; }

        /// <summary>
        /// Frame style around labels: Circle, Square or None.
        /// </summary>
        private TagBandType TagBand { get; set; }

        private Double TextSize { get; set; }

        private Double Thick { get; set; }

        /// <summary>
        /// Always 0, since only the constructor sets it, so every Sin and Cos term on it in the
        /// layout drops out.
        /// </summary>
        private Double TagAngle { get; set; }

        private int NumberDigits { get; set; }

        /// <summary>
        /// Sideways offset of the whole drawing, computed on each draw from the start-to-end length
        /// and sizeFactor.
        /// </summary>
        private SingleOffset NormalOffset { get; set; }

        private NumberFormat NumberFormat { get; set; }

        private Boolean IsLatex { get; set; }

        /// <summary>
        /// Enables ShiftTexts after the layout of a linear dimension.
        /// </summary>
        private Boolean IsShifted { get; set; }

        /// <summary>
        /// A run of equal numeric labels merges only when its length exceeds this value; 0 turns
        /// merging off.
        /// </summary>
        private Int32 MergeMinRepetition { get; set; }

        /// <summary>
        /// When non-empty, only labels equal to one of these values may merge, and the exclude list
        /// no longer has any effect.
        /// </summary>
        private List<Double> MergeIncludes { get; set; }

        private List<Double> MergeExcludes { get; set; }

        /// <summary>
        /// The lists are kept as references; Tags is copied before each linear layout, so
        /// TransfromDimension never rewrites the stored list.
        /// </summary>
        public Dimension(
            Point start, 
            Point end, 
            Color strokeColor, 
            Color fillColor,
            DimensionType dimType,
            Double deltaSize,
            Double tagHeight,
            Double? innerHeight,
            List<Double> tags,
            List<String> tagNames,
            TagBandType tagBandType,
            Double textSize,
            Double thick,
            int numberOfDigits,
            SingleOffset normalOffset,
            NumberFormat numberFormat,
            Boolean isLatex,
            Boolean isShifted,
            Int32 mergeMinRepetition,
            List<Double> mergeIncludes,
            List<Double> mergeExcludes) {

            this.PointStart = start;
            this.PointEnd = end;
            this.ColorStroke = strokeColor;
            this.ColorFill = fillColor;
            this.DimType = dimType;
            this.DeltaSize = deltaSize;
            this.TagHeight = tagHeight;
            this.Height = innerHeight;
            this.Tags = tags;
            this.TagNames = tagNames;
            this.TagBand = tagBandType;
            this.TextSize = textSize;
            this.Thick = thick;
            this.TagAngle = 0d;
            this.NumberDigits = numberOfDigits;
            this.NormalOffset = normalOffset;
            this.NumberFormat = numberFormat;
            IsLatex = isLatex;
            IsShifted = isShifted;
            // Negative values are clamped to 0, which means no merging.
            MergeMinRepetition = Math.Max(0, mergeMinRepetition);
            MergeIncludes = mergeIncludes;
            MergeExcludes = mergeExcludes;
        }

        /// <summary>
        /// Adds one child group to the given drawing per call, holding lines, optional slashes and
        /// texts, all under the normal-offset transform.
        /// </summary>
        public void DrawSelf(DrawingGroup drawing, DrawingArgument argument) {

            Double penScale = argument.PenScale;
            Double sizeFactor = argument.SizeFactor;

            // Nothing is added for a null target or when either scale is fuzzily zero.
            if (drawing == null || Maths.FuzzyCompare(penScale, 0.0d) == 0 || Maths.FuzzyCompare(sizeFactor, 0.0d) == 0) {
                return;
            }

            DrawingGroup dimGroup = new DrawingGroup();

            // Apply offset normal to path
            dimGroup.Transform = CreateOffsetTransform(argument);

            // Load dimension geometries
            GeoGroups geoGroups = GetDimensionGeoGroup(sizeFactor, argument.OnlyBoundingBox, argument.PixelsPerDip, makeTexts: false); // With texts not possible because of shifting of texts

            // Draw dimension line and tags
            GeometryDrawing dimensionAndTagsDrawing = new GeometryDrawing();
            // Lines holds the main line, arrows, projection lines, bands, leaders and braces; all
            // share one pen of thickness Thick times penScale, and the fill colour fills any of
            // them that enclose an area.
            dimensionAndTagsDrawing.Geometry = geoGroups.Lines;
            dimensionAndTagsDrawing.Pen = new Pen(new SolidColorBrush(this.ColorStroke), thickness: this.Thick * penScale);
            dimensionAndTagsDrawing.Pen.DashStyle = DashHelper.CreateDashStyle(DashType.Solid);
            dimensionAndTagsDrawing.Brush = new SolidColorBrush(this.ColorFill);

            // Draw slashes
            GeometryDrawing slashesDrawing = null;
            // Slashes is only created for linear dimensions, so an elevation gets no slash
            // drawing.
            if (geoGroups.Slashes != null) {
                slashesDrawing = new GeometryDrawing();
                slashesDrawing.Geometry = geoGroups.Slashes;
                // For example, Thick 1 and penScale 2 give a line pen of 2 and a slash pen of 4.
                slashesDrawing.Pen = new Pen(new SolidColorBrush(this.ColorStroke), thickness: SlashThicknessFactor * this.Thick * penScale);
                slashesDrawing.Pen.DashStyle = DashHelper.CreateDashStyle(DashType.Solid);
                slashesDrawing.Brush = new SolidColorBrush(this.ColorFill);
            }

            // Draw texts
            GeometryDrawing textsDrawing = new GeometryDrawing();
            // Texts gets a brush and no pen, so glyphs are filled but not outlined.
            textsDrawing.Geometry = geoGroups.Texts;
            textsDrawing.Brush = new SolidColorBrush(this.ColorFill);

            // Children paint in the order they are added, so texts come last and cover lines and
            // slashes.
            dimGroup.Children.Add(dimensionAndTagsDrawing);
            if (slashesDrawing != null) {
                dimGroup.Children.Add(slashesDrawing);
            }
            dimGroup.Children.Add(textsDrawing);
            drawing.Children.Add(dimGroup);
        }

        /// <summary>
        /// Turns the unit start-to-end direction into its perpendicular (y, -x) and scales it by
        /// the offset; for start (0,0) and end (10,0) the direction (1,0) gives (0,-1), so a
        /// positive offset moves everything up on screen.
        /// </summary>
        private Transform CreateOffsetTransform(DrawingArgument argument) {
            Vector normal = this.PointEnd - this.PointStart;
            Double length = normal.Length;
            // Length is read first because Normalize scales the vector itself to length 1.
            normal.Normalize();
            Double normalOffset = this.NormalOffset.Calculate(length, argument.SizeFactor);
            Vector normalVector = new Vector(normal.Y, -normal.X);
            normalVector *= normalOffset;
            return new TranslateTransform(normalVector.X, normalVector.Y);
        }

        /// <summary>
        /// The three buckets that DrawSelf styles differently; Slashes stays null for elevations.
        /// </summary>
        private class GeoGroups {
            public GeometryGroup Lines;
            public GeometryGroup Slashes;
            public GeometryGroup Texts;
        }

        /// <summary>
        /// One label. Span counts the consecutive gaps it covers and is above 1 only after merging.
        /// Value is the numeric string compared when merging; it stays null for named labels.
        /// Position is the anchor that merged labels average. Band is the optional frame.
        /// </summary>
        private class TextPart {
            public int Span = 1;
            public String Value;
            public Point Position;
            public GeometryGroup Text;
            public Geometry Band;
        }

        /// <summary>
        /// An elevation is built in drawing coordinates with no group transform. A linear dimension
        /// is built along the x-axis from (0,0) to (length,0), and all three of its groups share
        /// the one transform that places them.
        /// </summary>
        private GeoGroups GetDimensionGeoGroup(Double sizeFactor, bool onlyBoundingBox, Double pixelsPerDip, bool makeTexts) {
            GeoGroups geoGroup = new GeoGroups {
                Lines = new GeometryGroup(),
                Texts = new GeometryGroup()
            };
            if (this.DimType == DimensionType.Elevation) {
                GeoGroups group = GetElevationPath(sizeFactor, onlyBoundingBox, pixelsPerDip);
                if (group != null) {
                    geoGroup.Lines.Children.Add(group.Lines);
                    geoGroup.Texts.Children.Add(group.Texts);
                }
            } else {
                geoGroup.Slashes = new GeometryGroup();
                // A copy, because TransfromDimension may rewrite the distances in place to measure
                // from the other end.
                List<Double> tags = new List<Double>(this.Tags);
                Transform transform = TransfromDimension(tags);
                // One shared transform keeps lines, slashes and texts aligned; with no tags it is
                // null, and GetDimensionPath then returns null too.
                geoGroup.Lines.Transform = transform;
                geoGroup.Slashes.Transform = transform;
                geoGroup.Texts.Transform = transform;

                Point start = new Point(0, 0);
                // The local end lies on the positive x-axis at the true start-to-end distance, so
                // GetDimensionPath sees left-to-right order.
                Point end = new Point(Maths.CalculateLength(this.PointStart, this.PointEnd), 0);

                GeoParts geoParts = GetDimensionPath(sizeFactor, onlyBoundingBox, pixelsPerDip, start, end, tags);
                if (geoParts != null) {
                    // Shifting needs the finished projection lines and label bounds, so it runs
                    // after layout and before the parts are copied.
                    if (IsShifted) {
                        ShiftTexts(geoParts, tags, sizeFactor);
                    }
                    CopyGeoPartsToGroups(geoParts, geoGroup);
                }
            }

            return geoGroup;
        }

        /// <summary>
        /// Sorts parts by styling: slashes go to Slashes, label glyphs to Texts, and everything
        /// else, label bands included, to Lines so it shares the line pen. Null lists and null
        /// label entries are skipped.
        /// </summary>
        private void CopyGeoPartsToGroups(GeoParts geoParts, GeoGroups geoGroups) {
            geoGroups.Lines.Children.Add(geoParts.DimensionLine);
            if (geoParts.Arrows != null) {
                foreach (GeometryGroup geometry in geoParts.Arrows) {
                    geoGroups.Lines.Children.Add(geometry);
                }
            }
            if (geoParts.ProjectionLines != null) {
                foreach (LineGeometry lineGeometry in geoParts.ProjectionLines) {
                    geoGroups.Lines.Children.Add(lineGeometry);
                }
            }
            // Right slash halves hidden by ShiftTexts are already gone from RightSlashes, so they
            // are not copied.
            if (geoParts.LeftSlashes != null) {
                foreach (LineGeometry lineGeometry in geoParts.LeftSlashes) {
                    geoGroups.Slashes.Children.Add(lineGeometry);
                }
            }
            if (geoParts.RightSlashes != null) {
                foreach (LineGeometry lineGeometry in geoParts.RightSlashes) {
                    geoGroups.Slashes.Children.Add(lineGeometry);
                }
            }
            if (geoParts.Texts != null) {
                foreach (TextPart textPart in geoParts.Texts) {
                    if (textPart?.Text != null) {
                        geoGroups.Texts.Children.Add(textPart.Text);
                    }
                    if (textPart?.Band != null) {
                        geoGroups.Lines.Children.Add(textPart.Band);
                    }
                }
            }
            if (geoParts.Leaders != null) {
                foreach (Geometry geometry in geoParts.Leaders) {
                    geoGroups.Lines.Children.Add(geometry);
                }
            }
            if (geoParts.Braces != null) {
                foreach (Geometry geometry in geoParts.Braces) {
                    geoGroups.Lines.Children.Add(geometry);
                }
            }
        }

        /// <summary>
        /// Draws one triangle marker and one label per tag, measured from PointStart along the
        /// line. Only a vertical or a horizontal start-to-end line is handled; any other direction
        /// returns empty groups.
        /// </summary>
        private GeoGroups GetElevationPath(Double sizeFactor, bool onlyBoundingBox, Double pixelsPerDip) {
            // Returns null when there are no tags; GetDimensionGeoGroup then adds nothing for the
            // elevation.
            if (this.Tags.Count == 0) {
                return null;
            }

            GeometryGroup dimGeoGroupLines = new GeometryGroup();
            GeometryGroup dimGeoGroupTexts = new GeometryGroup();

            Double textOffset = TextOffsetOverTextSize * TextSize * sizeFactor;

            Point[] triangle = new Point[3] { new Point(0, 0), new Point(0, 0), new Point(0, 0) }; // right-angled triangle, with the right angle as first point
            Point tagPos = new Point(0, 0);
            String text = "";
            // Example: TagHeight 10, sizeFactor 1, start (100,200), end (100,50) and tag 30.
            // upDown is true, the apex is at (100,170) and the base corners are at (95,165) and
            // (105,165), so the two legs meet at right angles at the apex.
            if (Maths.FuzzyCompare(this.PointStart.X, this.PointEnd.X) == 0) {
                // True when the end is above the start on screen (smaller y), so tags are measured
                // upward; otherwise downward.
                bool upDown = this.PointStart.Y - this.PointEnd.Y > 0;
                for (int i = 0; i < this.Tags.Count; i++) {
                    PathGeometry path = new PathGeometry();
                    PathFigure pathFigure = new PathFigure();

                    triangle[0].X = this.PointStart.X;
                    triangle[0].Y = this.PointStart.Y - (upDown ? 1 : -1) * this.Tags[i];

                    // Base corners sit half TagHeight to each side of the apex and half TagHeight
                    // above it on screen, whichever way the tags run.
                    triangle[1].X = this.PointStart.X - 0.5 * this.TagHeight * sizeFactor;
                    triangle[1].Y = this.PointStart.Y - (upDown ? 1 : -1) * this.Tags[i] - 0.5 * this.TagHeight * sizeFactor;

                    triangle[2].X = this.PointStart.X + 0.5 * this.TagHeight * sizeFactor;
                    triangle[2].Y = this.PointStart.Y - (upDown ? 1 : -1) * this.Tags[i] - 0.5 * this.TagHeight * sizeFactor;

                    PolyLineSegment triangeSegment = new PolyLineSegment();
                    // Point is a value type, so the collection holds the corner values as they are
                    // now, and refilling the triangle array in the next iteration leaves this path
                    // unchanged.
                    triangeSegment.Points = new PointCollection(triangle);

                    pathFigure.IsClosed = true;
                    pathFigure.StartPoint = triangle[0];
                    pathFigure.Segments.Add(triangeSegment);
                    path.Figures.Add(pathFigure);
                    dimGeoGroupLines.Children.Add(path);

                    // Label is centred over the base, with its bottom textOffset above it.
                    tagPos.X = (triangle[1].X + triangle[2].X) / 2;
                    tagPos.Y = triangle[1].Y - textOffset;
                    // A negative tag is labelled by its magnitude.
                    text = CreateNumericTagText(Math.Abs(this.Tags[i]));
                    GeometryGroup tag = Text.GetText(tagPos, text, false, Alignment.CentreXBottom, this.TextSize, 0, Offset.Zero, sizeFactor, onlyBoundingBox, pixelsPerDip);
                    dimGeoGroupTexts.Children.Add(tag);
                    // A band is framed only around a non-empty label.
                    if (!text.Equals(String.Empty) && this.TagBand != TagBandType.None) {
                        // Create band
                        dimGeoGroupLines.Children.Add(CreateTagBand(tag.Bounds));
                    }
                }
            } else if (Maths.FuzzyCompare(this.PointStart.Y, this.PointEnd.Y) == 0) {
                // True when the end is to the right of the start, so tags run rightward; otherwise
                // leftward.
                bool rightLeft = this.PointStart.X - this.PointEnd.X < 0;
                for (int i = 0; i < this.Tags.Count; i++) {
                    PathGeometry path = new PathGeometry();
                    PathFigure pathFigure = new PathFigure();

                    triangle[0].X = this.PointStart.X + (rightLeft ? 1 : -1) * this.Tags[i];
                    triangle[0].Y = this.PointStart.Y;

                    // Both base corners are offset to the left of the apex whatever rightLeft is,
                    // so the triangle always points right.
                    triangle[1].X = this.PointStart.X + (rightLeft ? 1 : -1) * this.Tags[i] - 0.5 * this.TagHeight * sizeFactor;
                    triangle[1].Y = this.PointStart.Y - 0.5 * this.TagHeight * sizeFactor;

                    triangle[2].X = this.PointStart.X + (rightLeft ? 1 : -1) * this.Tags[i] - 0.5 * this.TagHeight * sizeFactor;
                    triangle[2].Y = this.PointStart.Y + 0.5 * this.TagHeight * sizeFactor;

                    PolyLineSegment triangeSegment = new PolyLineSegment();
                    triangeSegment.Points = new PointCollection(triangle);

                    pathFigure.IsClosed = true;
                    pathFigure.StartPoint = triangle[0];
                    pathFigure.Segments.Add(triangeSegment);
                    path.Figures.Add(pathFigure);
                    dimGeoGroupLines.Children.Add(path);

                    // Label goes textOffset left of the base, rotated by 270 degrees.
                    tagPos.X = triangle[1].X - textOffset;
                    tagPos.Y = (triangle[1].Y + triangle[2].Y) / 2;
                    text = CreateNumericTagText(Math.Abs(this.Tags[i]));
                    GeometryGroup tag = Text.GetText(tagPos, text, false, Alignment.CentreXBottom, this.TextSize, 270, Offset.Zero, sizeFactor, onlyBoundingBox, pixelsPerDip);
                    dimGeoGroupTexts.Children.Add(tag);
                    if (!text.Equals(String.Empty) && this.TagBand != TagBandType.None) {
                        // Create band
                        dimGeoGroupLines.Children.Add(CreateTagBand(tag.Bounds));
                    }
                }
            }

            return new GeoGroups {
                Lines = dimGeoGroupLines,
                Texts = dimGeoGroupTexts
            };
        }

        /// <summary>
        /// Picks which endpoint becomes the local origin so that the rotation angle stays within
        /// 135 degrees of the x-axis, then returns a rotation by that angle followed by a move to
        /// that origin. The flag flips with each swap, so it ends up set exactly when the origin is
        /// PointEnd, and only then are the tags remapped.
        /// </summary>
        private Transform TransfromDimension(List<Double> tags) {
            // Null means no transform; with no tags GetDimensionPath returns null as well, and
            // nothing is then copied to the groups.
            if (tags.Count == 0) {
                return null;
            }

            Boolean anticlockwiseRotation = false;

            // The remapping uses the last tag as the full length, not the geometric distance
            // between the points.
            Double length = tags[tags.Count - 1];

            Point start = new Point(0, 0);
            Point end = new Point(0, 0);

            // Screen y grows downward, so this makes the lower point the origin.
            if (this.PointStart.Y < this.PointEnd.Y) {
                start = this.PointEnd;
                end = this.PointStart;
                anticlockwiseRotation = !anticlockwiseRotation;
            } else {
                start = this.PointStart;
                end = this.PointEnd;
            }

            Vector direction = end - start;

            // Angle is -180 ... 180; 'Maximale Abweichung von Y-Achse = 45 Grad': if not -> turn around to keep angle small (less distortion of texts caused by rotation of transformation)
            Double angle = Maths.CalculateAngle(new Vector(1, 0), direction);
            // Example: start (100,0) and end (0,0) give direction (-100,0) and an angle of ±180.
            // The swap makes (0,0) the origin and the angle 0 or -360, which rotate the same.
            if (Math.Abs(angle) >= 135) {
                Point point = start;
                start = end;
                end = point;
                angle -= 180;
                anticlockwiseRotation = !anticlockwiseRotation;
            }

            // Length from end of dimension
            if (anticlockwiseRotation) {
                // With a last tag of 100, tags [0, 40, 100] become [100, 60, 0]; the list then
                // descends, which ShiftTexts detects from its first and last entries.
                for (int i = 0; i < tags.Count; i++) {
                    tags[i] = Math.Abs(length - tags[i]);
                }
            }
            Double angleRadians = angle * Math.PI / 180.0;

            // Maps local (x, 0) to start + x·(cos, sin), so the local x-axis runs along the chosen
            // direction.
            return new MatrixTransform(new Matrix(Math.Cos(angleRadians), Math.Sin(angleRadians), -Math.Sin(angleRadians), Math.Cos(angleRadians), start.X, start.Y));
        }

        /// <summary>
        /// Index alignment matters: ProjectionLines, LeftSlashes and RightSlashes hold one entry
        /// per tag until hidden slash halves are removed, and Texts holds one entry per gap or per
        /// merged run, with null where a named gap has no name.
        /// </summary>
        private class GeoParts {
            public LineGeometry DimensionLine;
            public List<GeometryGroup> Arrows;

            public List<LineGeometry> ProjectionLines;

            public List<LineGeometry> LeftSlashes;
            public List<LineGeometry> RightSlashes;
            public List<TextPart> Texts;
            public List<Geometry> Leaders;
            public List<Geometry> Braces;
        }

        /// <summary>
        /// Builds every part in the local frame, with the main line on y = start.Y. rightLeft is
        /// true for the frame from GetDimensionGeoGroup unless the length is 0, and when it is
        /// false every tag offset flips to the negative side.
        /// </summary>
        private GeoParts GetDimensionPath(Double sizeFactor, bool onlyBoundingBox, Double pixelsPerDip, Point start, Point end, List<Double> tags) {
            // Either guard gives null, which the caller treats as nothing to draw.
            if (Maths.FuzzyCompare(sizeFactor, 0) == 0 || tags.Count == 0) {
                return null;
            }

            GeoParts geoParts = new GeoParts();

            Point dimStart;
            Point dimEnd;

            Boolean rightLeft = start.X - end.X < 0;

            if (this.DimType == DimensionType.Arrow) {
                geoParts.Arrows = new List<GeometryGroup>();

                // One two-headed arrow per consecutive pair of tags, with head length and width
                // each half of TagHeight.
                for (int i = 1; i < tags.Count; i++) {
                    Point tagStart = new Point { X = start.X + (rightLeft ? 1 : -1) * tags[i - 1], Y = start.Y };
                    Point tagEnd = new Point { X = start.X + (rightLeft ? 1 : -1) * tags[i], Y = start.Y };
                    GeometryGroup dimGeoGroup = Arrow.GetArrow(tagStart, tagEnd, 0.5 * this.TagHeight, 0.5 * this.TagHeight, this.Thick, DashType.Solid, ArrowType.TwoHead, this.ColorFill, this.ColorStroke, ArrowScalingType.Length, sizeFactor);
                    geoParts.Arrows.Add(dimGeoGroup);
                }

                // Create main dimension-line
                dimStart = new Point(start.X - (rightLeft ? 1 : -1) * this.DeltaSize * sizeFactor, start.Y);
                // Together with dimStart, the main line reaches DeltaSize·sizeFactor past the
                // local start and end, not past the first and last tags.
                dimEnd = new Point(end.X + (rightLeft ? 1 : -1) * this.DeltaSize * sizeFactor, end.Y);
                LineGeometry dimLine = new LineGeometry(dimStart, dimEnd);
                geoParts.DimensionLine = dimLine;
            } else {
                geoParts.ProjectionLines = new List<LineGeometry>();

                for (int i = 0; i < tags.Count; i++) {
                    // With TagHeight 8, sizeFactor 1 and tag 40: Height null gives a line from
                    // (40,-8) to (40,8), Height -20 gives (40,-20) to (40,8), and Height 20 gives
                    // (40,-8) to (40,20).
                    Double height = this.Height == null ? this.TagHeight : (Double)this.Height;
                    bool upDown = Math.Sign(height) >= 0;
                    // TagAngle is 0, so the Sin terms vanish and the Cos factors are 1.
                    Double tagAngle = this.TagAngle * Math.PI / 360d;
                    Point tagStart = new Point {
                        X = start.X + (rightLeft ? 1 : -1) * tags[i] - (this.TagAngle == 0 ? 0 : this.TagHeight * sizeFactor * Math.Sin(tagAngle)),
                        Y = start.Y - (upDown ? this.TagHeight : Math.Abs(height)) * sizeFactor * (this.TagAngle == 0 ? 1 : Math.Cos(tagAngle))
                    };
                    Point tagEnd = new Point {
                        X = start.X + (rightLeft ? 1 : -1) * tags[i] + (this.TagAngle == 0 ? 0 : this.TagHeight * sizeFactor * Math.Sin(tagAngle)),
                        Y = start.Y + (upDown ? Math.Abs(height) : this.TagHeight) * sizeFactor * (this.TagAngle == 0 ? 1 : Math.Cos(tagAngle))
                    };

                    LineGeometry linePath = new LineGeometry(tagStart, tagEnd);
                    geoParts.ProjectionLines.Add(linePath);
                }
                
                if (DimType == DimensionType.Italics) {
                    geoParts.LeftSlashes = new List<LineGeometry>();
                    geoParts.RightSlashes = new List<LineGeometry>();
                    for (int i = 0; i < tags.Count; i++) {
                        // Each slash is one diagonal through the tag point, split into a
                        // lower-left half (LeftSlashes) and an upper-right half (RightSlashes) so
                        // that ShiftTexts can hide only the upper-right half.
                        Double pathX = (rightLeft ? 1 : -1) * tags[i];
                        Double pathY = 0;
                        Double slashAngle = (45.0 * Math.PI / 180.0) - this.TagAngle * Math.PI / 360d;
                        Double slashHeight = SlashHeightScale * this.TagHeight * sizeFactor;
                        Point pathPoint = new Point(start.X + pathX, start.Y + pathY);
                        // Direction (sin 45°, -cos 45°) points up and to the right on screen;
                        // subtracting it gives the lower-left end and adding it gives the
                        // upper-right end.
                        Point pathBegin = pathPoint - slashHeight * new Vector(Math.Sin(slashAngle), -Math.Cos(slashAngle));
                        Point pathEnd = pathPoint + slashHeight * new Vector(Math.Sin(slashAngle), -Math.Cos(slashAngle));
                        LineGeometry slashLeftPath = new LineGeometry(pathBegin, pathPoint);
                        LineGeometry slashRightPath = new LineGeometry(pathPoint, pathEnd);
                        geoParts.LeftSlashes.Add(slashLeftPath);
                        geoParts.RightSlashes.Add(slashRightPath);
                    }
                }

                // Create main dimension-line
                dimStart = new Point(start.X - (rightLeft ? 1 : -1) * this.DeltaSize * sizeFactor, start.Y);
                // As in the arrow branch, the main line reaches DeltaSize·sizeFactor past both
                // local ends.
                dimEnd = new Point(end.X + (rightLeft ? 1 : -1) * this.DeltaSize * sizeFactor, end.Y);
                LineGeometry dimLine = new LineGeometry(dimStart, dimEnd);
                geoParts.DimensionLine = dimLine;
            }

            // Create texts
            Double textOffset = TextOffsetOverTextSize * this.TextSize * sizeFactor;
            // Labels are made per gap between consecutive tags, so before merging Texts has
            // tags.Count - 1 entries and label i sits between projection lines i and i + 1.
            geoParts.Texts = new List<TextPart>();
            for (int i = 1; i < tags.Count; i++) {
                int j = i - 1; // index of predecessor tag
                
                Point tagPos = new Point(0, 0);
                // Label is centred in its gap with its bottom textOffset above the line; tags 10
                // and 50 give an anchor x of 30 when rightLeft is true.
                tagPos.X = (start.X + (rightLeft ? 1 : -1) * tags[j] + (start.X + (rightLeft ? 1 : -1) * tags[i])) / 2;
                tagPos.Y = start.Y - textOffset;

                if (TagNames == null) {
                    // Differences are taken as magnitudes, so tags that TransfromDimension made
                    // descending still give positive lengths.
                    String text = CreateNumericTagText(Math.Abs(tags[i] - tags[j]));
                    GeometryGroup tag = Text.GetText(tagPos, text, false, Alignment.CentreXBottom, this.TextSize, 0, Offset.Zero, sizeFactor, onlyBoundingBox, pixelsPerDip);
                    geoParts.Texts.Add(new TextPart{ Value = text, Position = tagPos, Text = tag });
                } else if (j < TagNames.Count) {
                    String text = TagNames[j];
                    GeometryGroup tag = Text.GetText(tagPos, text, IsLatex, Alignment.CentreXBottom, this.TextSize, 0, Offset.Zero, sizeFactor, onlyBoundingBox, pixelsPerDip);
                    TextPart tp = new TextPart { Text = tag };
                    geoParts.Texts.Add(tp);
                    if (this.TagBand != TagBandType.None && !String.IsNullOrEmpty(text)) {
                        // Create band: circle or square
                        Geometry band = CreateTagBand(tag.Bounds);
                        tp.Band = band;
                    }
                } else {
                    // A null placeholder keeps later labels aligned with their gaps;
                    // CopyGeoPartsToGroups and ShiftTexts skip it.
                    geoParts.Texts.Add(null);
                }
            }

            // Combine texts if no names were set and merge is configured
            if (TagNames == null && MergeMinRepetition > 0 && geoParts.Texts.Count > 0) {
                // Include and exclude values are formatted the same way as labels so they can be
                // compared as strings.
                List<String> includes = new List<String>();
                if (MergeIncludes != null) {
                    foreach (Double include in MergeIncludes) {
                        String value = CreateNumericTagText(Math.Abs(include));
                        includes.Add(value);
                    }
                }
                List<String> excludes = new List<String>();
                if (MergeExcludes != null) {
                    foreach (Double exclude in MergeExcludes) {
                        String value = CreateNumericTagText(Math.Abs(exclude));
                        excludes.Add(value);
                    }
                }

                List<TextPart> combinedTexts = new List<TextPart>();
                List<TextPart> sameTexts = new List<TextPart> { geoParts.Texts.First() };
                // Walks the labels once, growing a run while the next label is combinable and has
                // the same Value as the run, and flushing the run at each break. Combinability is
                // judged on the incoming label, with includes overriding excludes. For example,
                // gap labels 50, 50, 50, 30 give one run of three 50s and one run of 30.
                for (int i = 1; i < geoParts.Texts.Count; i++) { // compare pair-wise
                    TextPart tpLast = sameTexts.Last();
                    TextPart tp = geoParts.Texts[i];
                    Boolean isCombinable = true;
                    if (excludes.Count > 0) {
                        isCombinable = !excludes.Contains(tp.Value);
                    }
                    if (includes.Count > 0) {
                        isCombinable = includes.Contains(tp.Value);
                    }
                    if (isCombinable && tpLast.Value == tp.Value) { // is identical -> combine
                        sameTexts.Add(tp);
                    } else { // is different -> add combined first/previous range, and start/continue with this
                        AddToCombinedTexts(combinedTexts, sameTexts, sizeFactor, onlyBoundingBox, pixelsPerDip);
                        sameTexts = new List<TextPart> { tp };
                    }
                }
                // Flushes the last run, which the loop never closes.
                AddToCombinedTexts(combinedTexts, sameTexts, sizeFactor, onlyBoundingBox, pixelsPerDip);

                // From here on a label's Span says how many gaps it covers, and the spans still
                // add up to the number of gaps.
                geoParts.Texts = combinedTexts;
            }

            return geoParts;
        }

        /// <summary>
        /// A run longer than MergeMinRepetition becomes one label reading count×value, anchored at
        /// the mean x of the run's anchors and the first anchor's y; a shorter run passes through
        /// unchanged. If the values format as 50, a run of three 50s with MergeMinRepetition 2
        /// becomes "3×50" centred over the three gaps, while with MergeMinRepetition 3 they stay
        /// separate.
        /// </summary>
        private void AddToCombinedTexts(List<TextPart> combinedTexts, List<TextPart> sameTexts, Double sizeFactor, bool onlyBoundingBox, Double pixelsPerDip) {
            TextPart tpLast = sameTexts.Last();
            if (sameTexts.Count > this.MergeMinRepetition) { // combine texts
                TextPart combinedTextPart = new TextPart();
                combinedTextPart.Span = sameTexts.Count;
                combinedTextPart.Position = new Point {
                    X = sameTexts.Aggregate(0.0, (double sumX, TextPart tp) => sumX + tp.Position.X) / sameTexts.Count,
                    Y = sameTexts.First().Position.Y
                };
                String text = String.Format("{0}×{1}", combinedTextPart.Span, tpLast.Value);
                combinedTextPart.Value = text;
                // The merged label gets new geometry, and the run's individual label geometries
                // are dropped.
                GeometryGroup tag = Text.GetText(combinedTextPart.Position, text, false, Alignment.CentreXBottom, this.TextSize, 0, Offset.Zero, sizeFactor, onlyBoundingBox, pixelsPerDip);
                combinedTextPart.Text = tag;
                combinedTexts.Add(combinedTextPart);
            } else { // otherwise keep as it is (do not combine)
                combinedTexts.AddRange(sameTexts);
            }
        }

        private String CreateNumericTagText(Double length) {
            return NumberFormatHelper.Convert(length, this.NumberFormat, this.NumberDigits);
        }

        /// <summary>
        /// Frames a label's bounds in the TagBand style; returns null for any style other than
        /// Circle and Square.
        /// </summary>
        private Geometry CreateTagBand(Rect rectBounds) {
            if (TagBand == TagBandType.Circle) {
                Point middle = new Point { X = rectBounds.X + rectBounds.Width / 2, Y = rectBounds.Y + rectBounds.Height / 2 };
                // Radius is half the diagonal plus 5%, so the circle clears the rectangle's
                // corners; bounds 20 by 10 give about 11.18, then 11.74.
                Double radius = Math.Sqrt(Math.Pow(rectBounds.Width / 2, 2) + Math.Pow(rectBounds.Height / 2, 2));
                radius *= 1.05;
                // Segments: upper half circle, lower half circle
                ArcSegment arcUpperHalfCircle = new ArcSegment { Point = new Point(middle.X + 0.001, middle.Y + radius), Size = new Size(radius, radius), RotationAngle = 0, IsLargeArc = true, SweepDirection = SweepDirection.Clockwise };
                return new PathGeometry {
                    Figures = new PathFigureCollection {
                        new PathFigure {
                            IsFilled = false,
                            IsClosed = false,
                            StartPoint = new Point(middle.X, middle.Y + radius),
                            Segments = new PathSegmentCollection { arcUpperHalfCircle }
                        }
                    }
                };
            } else if (TagBand == TagBandType.Square) {
                Point middle = new Point { X = rectBounds.X + rectBounds.Width / 2, Y = rectBounds.Y + rectBounds.Height / 2 };
                // Side is the larger of width and height plus 20%; bounds 20 by 10 give a 24 by 24
                // square centred on the label.
                Double side = (Maths.FuzzyCompare(rectBounds.Width, rectBounds.Height) == 1 ? rectBounds.Width : rectBounds.Height) * 1.2;
                // Four separate lines, so the square is only an outline and encloses no area for
                // the fill brush.
                GeometryGroup g = new GeometryGroup();
                Point start = new Point { X = middle.X - side / 2, Y = middle.Y - side / 2 };
                Point top = new Point { X = start.X + side, Y = start.Y };
                Point right = new Point { X = top.X, Y = top.Y + side };
                Point left = new Point { X = right.X - side, Y = right.Y };
                g.Children.Add(new LineGeometry(start, top));
                g.Children.Add(new LineGeometry(top, right));
                g.Children.Add(new LineGeometry(right, left));
                g.Children.Add(new LineGeometry(left, start));
                return g;
            } else {
                return null; // unsupported
            }
        }

        /// <summary>
        /// Returns the band bounds when there is a band, since the band encloses the label, and the
        /// label bounds otherwise; a missing label gives an empty zero-size rectangle, so space
        /// sums count it as width 0.
        /// </summary>
        private Rect MaxTextOrBandBounds(GeoParts geoParts, int index) {
            if (geoParts.Texts == null) {
                return new Rect();
            }
            if (geoParts.Texts[index] == null) {
                return new Rect();
            }
            if (geoParts.Texts[index].Text == null) {
                return new Rect();
            }
            if (geoParts.Texts[index].Band != null) {
                return geoParts.Texts[index].Band.Bounds;
            }
            return geoParts.Texts[index].Text.Bounds;
        }

        /// <summary>
        /// Replaces the transform on the label and its band rather than adding to it, so passing
        /// Transform.Identity undoes an earlier nudge.
        /// </summary>
        private void TransformTextAndBand(GeoParts geoParts, int index, Transform trafo) {
            if (geoParts.Texts[index] == null) {
                return;
            }
            geoParts.Texts[index].Text.Transform = trafo;
            if (geoParts.Texts[index].Band != null) {
                geoParts.Texts[index].Band.Transform = trafo;
            }
        }

        /// <summary>
        /// How a label index has been moved: LeftOff or RightOff means moved out of its own gap
        /// past the left or right projection line, and LeftInside or RightInside means nudged left
        /// or right within its own gap to make room for a neighbour moved into it.
        /// </summary>
        enum ShiftState {
            LeftOff,
            RightOff,
            LeftInside,
            RightInside,
        }

        /// <summary>
        /// Walks the labels in list order, tracking spanIndex, the first projection line under the
        /// current label. A label that fits between its projection lines stays put, or is lifted
        /// above them if it is merged. An overflowing first or last label moves outward. An
        /// overflowing inner label moves into whichever neighbouring gap has more free room after
        /// that neighbour's label, nudging the neighbour aside, and when neither side has room it
        /// is raised on a leader line. Merged labels also get a brace.
        /// </summary>
        private void ShiftTexts(GeoParts geoParts, List<Double> tags, Double sizeFactor) {
            if (DimType != DimensionType.Italics && DimType != DimensionType.Simple) {
                return;
            }
            // False when TransfromDimension reversed the tags; list order then runs right to left
            // in the local frame, so the indexes of the left and right projection lines swap.
            Boolean normalUpDownSign = tags.Last() - tags.First() >= 0;

            Double textOffset = TextOffsetOverTextSize * this.TextSize * sizeFactor;
            // Same value as textOffset, used for leader spacing.
            Double leaderOffset = TextOffsetOverTextSize * this.TextSize * sizeFactor;
            Dictionary<int, ShiftState> shiftStates = new Dictionary<int, ShiftState>();
            List<LineGeometry> rightSlashesInvisible = new List<LineGeometry>();

            LastLeader lastLeader = new LastLeader();

            // Spans add up to the gap count, tags.Count - 1, with each null label counting as one
            // gap.
            int totalSpanCount = geoParts.Texts.Aggregate(0, (spanSum, tp) => spanSum + (tp?.Span ?? 1));
            int spanIndex = 0; // index of direction span over all tags / projections

            // Loop through texts (and not tags or projections), since a text/tag can be assigned to multiple projections if 'tagCounter' > 1 (combined text, 'triple tag' of '3xha')
            for (int i = 0; i < geoParts.Texts.Count; i++) {
                if (geoParts.Texts[i] == null) {
                    ++spanIndex;
                    continue;
                }

                int tagCounter = geoParts.Texts[i].Span; // 1, if no combined text
                Rect maxTextOrBandBounds = MaxTextOrBandBounds(geoParts, i); // max of bounds of text / band

                int indexLeft = normalUpDownSign ? spanIndex : spanIndex + tagCounter; // if normalUpDownSign is false: right instead of left
                LineGeometry projectionLineLeft = geoParts.ProjectionLines[indexLeft];
                int indexRight = normalUpDownSign ? spanIndex + tagCounter : spanIndex; // if normalUpDownSign is false: left instead of right
                LineGeometry projectionLineRight = geoParts.ProjectionLines[indexRight];

                TranslateTransform textTranslation = null;
                // Tests overflow against the outer edges of the two projection lines, using band
                // bounds where a band exists.
                if (maxTextOrBandBounds.Left < projectionLineLeft.Bounds.Left || maxTextOrBandBounds.Right > projectionLineRight.Bounds.Right) {
                    if (spanIndex == 0) {
                        if (normalUpDownSign) {
                            // Moves the label so its right edge ends textOffset left of the left
                            // projection line; bounds 35 to 65, a left line at 40 and textOffset
                            // 1.2 give a shift of -26.2, ending at 8.8 to 38.8.
                            textTranslation = new TranslateTransform(-(maxTextOrBandBounds.Right - projectionLineLeft.Bounds.Left) - textOffset, 0);
                            shiftStates.Add(i, ShiftState.LeftOff);
                        } else {
                            textTranslation = new TranslateTransform(projectionLineRight.Bounds.Right - maxTextOrBandBounds.Left + textOffset, 0);
                            shiftStates.Add(i, ShiftState.RightOff);
                            if (DimType == DimensionType.Italics) {
                                // The upper-right slash half at that line rises into the area the
                                // label now covers; it is queued here and removed after the loop.
                                LineGeometry slash = geoParts.RightSlashes[indexRight];
                                rightSlashesInvisible.Add(slash); // do not show slash
                            }
                        }
                    } else if (spanIndex + tagCounter == totalSpanCount) { // last text on dimension at right side
                        // Mirror of the first-label case: the last label moves outward past the
                        // right projection line for ascending tags, and past the left one
                        // otherwise.
                        if (normalUpDownSign) {
                            textTranslation = new TranslateTransform(projectionLineRight.Bounds.Right - maxTextOrBandBounds.Left + textOffset, 0);
                            shiftStates.Add(i, ShiftState.RightOff);
                            if (DimType == DimensionType.Italics) {
                                LineGeometry slash = geoParts.RightSlashes[indexRight];
                                rightSlashesInvisible.Add(slash); // do not show slash
                            }
                        } else {
                            textTranslation = new TranslateTransform(-(maxTextOrBandBounds.Right - projectionLineLeft.Bounds.Left) - textOffset, 0);
                            shiftStates.Add(i, ShiftState.LeftOff);
                        }
                    } else { // inner text, determine whether left or right direction has free place (with help of textOffset)
                        // neighborIndex is the label in the gap to the left, whichever way the
                        // list runs.
                        int neighborIndex = normalUpDownSign ? i - 1 : i + 1;
                        int neighborTagCounter = geoParts.Texts[neighborIndex]?.Span ?? 1; // 1, if no combined text
                        int neighborIndexLeft = normalUpDownSign ? spanIndex - neighborTagCounter : spanIndex + tagCounter + neighborTagCounter; // cannot be '-1' here because of the first text case, see above
                        LineGeometry neighborProjectionLineLeft = geoParts.ProjectionLines[neighborIndexLeft];
                        Rect neighborMaxTextOrBandBounds = MaxTextOrBandBounds(geoParts, neighborIndex);
                        // Free room in the left gap after its own label and two textOffsets; a
                        // 40-wide gap holding a 15-wide label with textOffset 1.2 leaves 22.6.
                        Double leftSpace = projectionLineLeft.Bounds.Left - neighborProjectionLineLeft.Bounds.Right - neighborMaxTextOrBandBounds.Width - 2 * textOffset;
                        if (shiftStates.ContainsKey(neighborIndex)) {
                            // A left neighbour already moved right off its gap leaves no room. One
                            // already nudged right shares its gap with the label two over, whose
                            // width plus two textOffsets is also taken off.
                            if (shiftStates[neighborIndex] == ShiftState.RightOff) {
                                leftSpace = 0;
                            } else if (shiftStates[neighborIndex] == ShiftState.RightInside) {
                                int temp = normalUpDownSign ? i - 2 : i + 2;
                                Rect bounds = MaxTextOrBandBounds(geoParts, temp);
                                leftSpace -= bounds.Width + 2 * textOffset;
                            }
                        }

                        // Same measure for the right side: rightSpace runs from this label's right
                        // projection line to the far projection line of the right neighbour's gap.
                        int reverseNeighborIndex = normalUpDownSign ? i + 1 : i - 1;
                        int reverseNeighborTagCounter = geoParts.Texts[reverseNeighborIndex]?.Span ?? 1; // 1, if no combined text
                        int reverseNeighborIndexLeft = normalUpDownSign ? spanIndex + tagCounter + reverseNeighborTagCounter : spanIndex - reverseNeighborTagCounter; // cannot be '-1' here because of the first text case, see above
                        Double rightSpace = geoParts.ProjectionLines[reverseNeighborIndexLeft].Bounds.Left - projectionLineRight.Bounds.Right;
                        Rect reverseNeighborMaxBounds = MaxTextOrBandBounds(geoParts, reverseNeighborIndex);
                        Double rightSpaceInv = rightSpace - reverseNeighborMaxBounds.Width - 2 * textOffset;
                        if (shiftStates.ContainsKey(reverseNeighborIndex)) {
                            // A right neighbour recorded as moved left off its gap leaves no room;
                            // for one nudged left, the width of the label two over enters the sum.
                            if (shiftStates[reverseNeighborIndex] == ShiftState.LeftOff) {
                                rightSpaceInv = 0;
                            } else if (shiftStates[reverseNeighborIndex] == ShiftState.LeftInside) {
                                int temp = normalUpDownSign ? i + 2 : i - 2;
                                Rect bounds = MaxTextOrBandBounds(geoParts, temp);
                                rightSpaceInv -= (bounds.Width - 2 * textOffset);
                            }
                        }

                        Boolean shiftedLeaderIndicated = false;
                        // The side with more room wins, and the label moves there only if that
                        // room is wider than the label; otherwise it gets a leader.
                        if (leftSpace > rightSpaceInv) {
                            if (leftSpace > maxTextOrBandBounds.Width) {
                                textTranslation = new TranslateTransform(-(maxTextOrBandBounds.Right - projectionLineLeft.Bounds.Left) - textOffset, 0);
                                shiftStates.Add(i, ShiftState.LeftOff);
                                // If the neighbour was nudged right earlier, that nudge is undone
                                // instead of pushing it further; otherwise the neighbour is
                                // recorded as LeftInside and nudged left.
                                if (shiftStates.ContainsKey(neighborIndex) && shiftStates[neighborIndex] == ShiftState.RightInside) { // if neighbor gets shifted ...
                                    shiftStates.Remove(neighborIndex); // ... since neighbor has sufficient space, do not do that anymore
                                    TransformTextAndBand(geoParts, neighborIndex, Transform.Identity);
                                } else {
                                    shiftStates.Add(neighborIndex, ShiftState.LeftInside);
                                    Double shift = leftSpace - maxTextOrBandBounds.Width - 2 * textOffset;
                                    // shift cancels out: leftSpace - shift equals width +
                                    // 2·textOffset, so a 30-wide label with textOffset 1.2 moves
                                    // the neighbour 16.2 to the left.
                                    TranslateTransform transInside = new TranslateTransform(-0.5 * (leftSpace - shift), 0);
                                    TransformTextAndBand(geoParts, neighborIndex, transInside);
                                }
                            } else {
                                shiftedLeaderIndicated = true;
                            }
                        } else {
                            if (rightSpaceInv > maxTextOrBandBounds.Width) {
                                textTranslation = new TranslateTransform(projectionLineRight.Bounds.Right - maxTextOrBandBounds.Left + textOffset, 0);
                                shiftStates.Add(i, ShiftState.RightOff);
                                if (DimType == DimensionType.Italics) {
                                    LineGeometry slash = geoParts.RightSlashes[indexRight];
                                    rightSlashesInvisible.Add(slash); // do not show slash
                                }
                                if (shiftStates.ContainsKey(reverseNeighborIndex) && shiftStates[reverseNeighborIndex] == ShiftState.LeftInside) { // if neighbor gets shifted ...
                                    shiftStates.Remove(reverseNeighborIndex); // ... since neighbor has sufficient place, do not do that anymore
                                    TransformTextAndBand(geoParts, reverseNeighborIndex, Transform.Identity);
                                } else {
                                    // Mirror of the left case: the right neighbour is nudged right
                                    // by half of width + 2·textOffset.
                                    shiftStates.Add(reverseNeighborIndex, ShiftState.RightInside);
                                    Double shift = rightSpaceInv - maxTextOrBandBounds.Width - 2 * textOffset;
                                    TranslateTransform transInside = new TranslateTransform(0.5 * (rightSpaceInv - shift), 0);
                                    TransformTextAndBand(geoParts, reverseNeighborIndex, transInside);
                                }
                            } else {
                                shiftedLeaderIndicated = true;
                            }
                        }

                        // Shifted text
                        if (shiftedLeaderIndicated) {
                            Double offsetSpan = 0;
                            // A merged label adds half a text size to the first leader height and
                            // raises the leader foot by the same amount.
                            if (tagCounter > 1) { offsetSpan = 0.5 * TextSize * sizeFactor; }
                            Double leaderHeigth = 0.5 * TextSize * sizeFactor + 2 * leaderOffset + offsetSpan;
                            if (geoParts.Leaders == null) { // init leaders-geometry
                                geoParts.Leaders = new List<Geometry>();
                                // The first leader sets the base height; TextSize 12, sizeFactor 1
                                // and a single-gap label give 6 + 2.4 = 8.4.
                                lastLeader.Height = leaderHeigth;
                            }
                            // Leaders stack only for labels at consecutive list indexes; a break
                            // in the sequence restarts at the base height.
                            if (lastLeader.Index.HasValue && lastLeader.Index.Value + 1 != i) { // start with new leader
                                lastLeader.Index = null;
                                lastLeader.Height = leaderHeigth;
                            }
                            // Right-half slashes are read here when present (Italics), otherwise
                            // the flat dimension line, which puts the leader foot on it; the
                            // slashes must still be in place, so the hidden ones are removed only
                            // after the loop.
                            LineGeometry sl = geoParts.RightSlashes?[indexRight] ?? geoParts.DimensionLine;
                            LineGeometry sr = geoParts.RightSlashes?[indexLeft] ?? geoParts.DimensionLine;
                            // Negative for slash halves, whose top is above their bottom on
                            // screen, which lifts the foot TagHeight·sizeFactor above the line;
                            // zero for the flat main line.
                            Double leaderFootHeight = (0.5 * (sl.Bounds.Top + sr.Bounds.Top)) - (0.5 * (sl.Bounds.Bottom + sr.Bounds.Bottom)); // depends on slashes!

                            // Foot is centred between the two projection lines.
                            Point leaderBottom = new Point((0.5 * (projectionLineLeft.Bounds.Right + projectionLineRight.Bounds.Left)), 
                                (0.5 * (sl.Bounds.Bottom + sr.Bounds.Bottom)) + Math.Sign(leaderFootHeight) * TagHeight * sizeFactor - offsetSpan);
                            // For the first leader in a stack, the vertical part is 3·leaderOffset
                            // long, 3.6 at TextSize 12: Height minus offsetSpan minus half a text
                            // size leaves 2·leaderOffset, plus one more. Later stacked leaders
                            // rise further by each earlier label's height plus 2·leaderOffset.
                            Point leaderMiddle = leaderBottom - new Vector(0, lastLeader.Height - offsetSpan + leaderOffset - 0.5 * TextSize * sizeFactor);
                            // The horizontal run is as long as the label is wide, and runs left
                            // for ascending tags and right otherwise.
                            Point leaderTop = leaderMiddle - (normalUpDownSign ? 1 : -1) * new Vector(maxTextOrBandBounds.Width, 0);
                            PathGeometry leaderPath = new PathGeometry {
                                Figures = new PathFigureCollection {
                                    new PathFigure {
                                        IsClosed = false,
                                        IsFilled = false,
                                        StartPoint = leaderBottom,
                                        Segments = new PathSegmentCollection {
                                            new LineSegment(leaderMiddle, true),
                                            new LineSegment(leaderTop, true)
                                        }
                                    }
                                }
                            };
                            geoParts.Leaders.Add(leaderPath);

                            // Moves the label half its width toward the run, so its centre sits
                            // over the run, and up by the current stack height plus
                            // 2·leaderOffset.
                            textTranslation = new TranslateTransform((normalUpDownSign ? -0.5 : 0.5) * maxTextOrBandBounds.Width,
                                -(lastLeader.Height + 2 * leaderOffset));

                            // Save leader direction and height
                            lastLeader.Index = i;
                            // The next consecutive leader starts above this label: its height plus
                            // 2·leaderOffset higher.
                            lastLeader.Height = lastLeader.Height + maxTextOrBandBounds.Height + 2 * leaderOffset;
                        }
                    }
                } else {
                    // A merged label that fits is lifted by the outer part of the projection lines
                    // plus half a text size, which clears the brace tip; TagHeight 8, Height null,
                    // TextSize 12 and sizeFactor 1 lift it by 14.
                    if (maxTextOrBandBounds.Width > 0 && tagCounter > 1) { // combined text: place middle over projection line
                        // Shift text over line
                        Double height = this.Height == null ? this.TagHeight : (Double)this.Height;
                        Boolean lineIsUp = Math.Sign(height) >= 0;
                        Double tagAngle = this.TagAngle * Math.PI / 360d;
                        Double verticalHeight = (lineIsUp ? this.TagHeight : Math.Abs(height)) * sizeFactor * (this.TagAngle == 0 ? 1 : Math.Cos(tagAngle));
                        verticalHeight += 0.5 * this.TextSize * sizeFactor;
                        textTranslation = new TranslateTransform(0, -verticalHeight);
                    }
                }

                // Transform text
                if (textTranslation != null) {
                    // Only the current label is moved here; earlier steps may already have changed
                    // neighbours through their nudges.
                    TransformTextAndBand(geoParts, i, textTranslation);
                }

                // Create brace
                if (tagCounter > 1) {
                    if (geoParts.Braces == null) {
                        geoParts.Braces = new List<Geometry>();
                    }
                    // Brace runs from the top of the left projection line to the top of the right
                    // one, across every gap the merged label covers.
                    Geometry brace = CreateBrace(projectionLineLeft.Bounds.TopRight, projectionLineRight.Bounds.TopLeft, sizeFactor);
                    geoParts.Braces.Add(brace);
                }

                // Advances past every gap the label covers, so spanIndex lands on the next label's
                // first projection line.
                spanIndex += tagCounter;
            }

            // Remove hidden slashes
            if (DimType == DimensionType.Italics) {
                foreach (LineGeometry ig in rightSlashesInvisible) {
                    geoParts.RightSlashes.Remove(ig);
                }
            }
        }

        /// <summary>
        /// Draws a brace opening downward over a span: two open figures meet at a tip 2.5 radii
        /// above the midpoint of the two points, each made of an arc, an optional straight run and
        /// a second arc. TextSize 12 and sizeFactor 1 give a radius of 2.4, putting the tip 6 above
        /// the projection line tops.
        /// </summary>
        private Geometry CreateBrace(Point braceLeft, Point braceRight, Double sizeFactor) {
            Double braceWidth = BraceRadiusOverTextSize * this.TextSize * sizeFactor;
            Double braceHeight = BraceRadiusOverTextSize * this.TextSize * sizeFactor;
            Point braceMiddle = new Point {
                X = 0.5 * (braceLeft.X + braceRight.X),
                Y = 0.5 * (braceLeft.Y + braceRight.Y)
            };

            bool hasHorizontal = true;
            // A span shorter than four radii gets no straight runs, and the horizontal radius
            // shrinks to a quarter of the span so the four arcs just fill it; a span of 8 gives 2.
            if (Math.Abs(braceRight.X - braceLeft.X) < 4 * braceWidth) { 
                hasHorizontal = false;
                braceWidth = Math.Abs(braceRight.X - braceLeft.X) / 4;
            }
            
            // Starts half a radius above the left point, so the ends stop short of the projection
            // line tops.
            PathFigure pathLeft = new PathFigure { IsClosed = false, IsFilled = false, StartPoint = braceLeft + new Vector(0, -0.5 * braceHeight) };
            pathLeft.Segments.Add(new ArcSegment(braceLeft + new Vector(braceWidth, -1.5 * braceHeight), new Size(braceHeight, braceWidth), 90, false, SweepDirection.Clockwise, true));
            if (hasHorizontal) {
                pathLeft.Segments.Add(new LineSegment(braceMiddle + new Vector(-braceWidth, -1.5 * braceHeight), true));
            }
            pathLeft.Segments.Add(new ArcSegment(braceMiddle + new Vector(0, -2.5 * braceHeight), new Size(braceHeight, braceWidth), 90, false, SweepDirection.Counterclockwise, true));

            PathFigure pathRight = new PathFigure { IsClosed = false, IsFilled = false, StartPoint = braceMiddle + new Vector(0, -2.5 * braceHeight) };
            pathRight.Segments.Add(new ArcSegment(braceMiddle + new Vector(braceWidth, -1.5 * braceHeight), new Size(braceHeight, braceWidth), 90, false, SweepDirection.Counterclockwise, true));
            if (hasHorizontal) {
                pathRight.Segments.Add(new LineSegment(braceRight + new Vector(-braceWidth, -1.5 * braceHeight), true));
            }
            pathRight.Segments.Add(new ArcSegment(braceRight + new Vector(0, -0.5 * braceHeight), new Size(braceHeight, braceWidth), 90, false, SweepDirection.Clockwise, true));

            // Both figures are open and unfilled, so only their outline is stroked, with the line
            // pen.
            PathGeometry path = new PathGeometry { Figures = { pathLeft, pathRight } };

            return path;
        }

        /// <summary>
        /// State carried from label to label in ShiftTexts: Index is the label that got the last
        /// leader, and Height is the rise the next stacked leader would use.
        /// </summary>
        private class LastLeader {
            public int? Index;
            public Double Height;
        }
    }
}
