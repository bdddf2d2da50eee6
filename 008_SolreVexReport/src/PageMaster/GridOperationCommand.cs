/*
 * Records a grid's layout and its children's look before and after an edit, so the edit can be
 * replayed or reverted. The constructor takes the before snapshot from the caller and reads the
 * after snapshot from the live grid, using InitProperty to copy each child's text, font,
 * alignment, image, splitter and placement values into PropertySaver entries that line up by index
 * with the element arrays. Execute and UnExecute each clear the grid and rebuild it from one
 * snapshot. They re-add the same element and definition objects and reapply the saved values in
 * order. The Copy helpers narrow each value to a small set of supported options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SolreVex.Report.Utils;

namespace SolreVex.Report.PageMaster
{
    internal class GridOperationCommand : IUndoRedoCommand
    {
        /// <summary>
        /// Before-edit snapshot supplied by the caller; oldproperty[i] must describe
        /// oldgriduieArray[i], because UnExecute pairs them by index.
        /// </summary>
        private UIElement[] oldgriduieArray;
        private PropertySaver[] oldproperty;
        private RowDefinition[] oldrowDefinitionArray;
        private ColumnDefinition[] oldcolumnDefinitionArray;
        private Brush oldgridbackground;
        /// <summary>
        /// After-edit snapshot read from the live grid in the constructor; newproperty is filled by
        /// InitProperty in the same order as newgriduieArray.
        /// </summary>
        private UIElement[] newgriduieArray;
        private RowDefinition[] newrowDefinitionArray;
        private ColumnDefinition[] newcolumnDefinitionArray;
        private Brush newgridbackground;
        private List<PropertySaver> newproperty;
        /// <summary>
        /// Grid that both Execute and UnExecute rebuild in place.
        /// </summary>
        private Grid grid;
        private string commandString;
        /// <summary>
        /// Fixed label set by the constructor; it stays null when the constructor returns early.
        /// </summary>
        public string CommandString
        {
            get
            {
                return commandString;
            }
        }
        /// <summary>
        /// Compares by reference, so only the shared Underline instance is kept; any other
        /// collection, including null or strikethrough, yields null (no decoration).
        /// </summary>
        private static TextDecorationCollection CopyDecoration(TextDecorationCollection textDecoSrc)
        {
            if (textDecoSrc == TextDecorations.Underline)
                return TextDecorations.Underline;
            else
                return null;
        }
        /// <summary>
        /// Clone gives the snapshot its own brush, so later edits to the source brush do not change
        /// it; a missing foreground falls back to black.
        /// </summary>
        private static Brush CopyTextColor(Brush brushSrc)
        {

            if (brushSrc != null)
                return brushSrc.Clone();
            else
                return Brushes.Black;
        }
        /// <summary>
        /// Same as CopyTextColor, but a missing background falls back to white.
        /// </summary>
        private static Brush CopyBackgroundColor(Brush brushSrc)
        {
            if (brushSrc != null)
                return brushSrc.Clone();
            else
                return Brushes.White;
        }
        /// <summary>
        /// Only Italic is kept; Oblique or any other style becomes Normal.
        /// </summary>
        private static FontStyle CopyStyle(FontStyle fontstyleSrc)
        {
            if (fontstyleSrc.Equals(FontStyles.Italic))
                return FontStyles.Italic;
            else
                return FontStyles.Normal;

        }
        /// <summary>
        /// Only Bold is kept, so SemiBold or Black, for example, is restored as Normal.
        /// </summary>
        private static FontWeight CopyWeight(FontWeight fontweightSrc)
        {
            if (fontweightSrc.Equals(FontWeights.Bold))
                return FontWeights.Bold;
            else
                return FontWeights.Normal;
        }
        /// <summary>
        /// Center and Right are kept, and everything else maps to Left; for example, Justify is
        /// restored as Left.
        /// </summary>
        private static TextAlignment CopyAlign(TextAlignment textalignSrc)
        {
            if (textalignSrc.Equals(TextAlignment.Center))
                return TextAlignment.Center;
            else if (textalignSrc.Equals(TextAlignment.Right))
                return TextAlignment.Right;
            else
                return TextAlignment.Left;
        }
        /// <summary>
        /// Bottom and Top are kept, and anything else maps to Center; for example, Stretch is
        /// restored as Center.
        /// </summary>
        private static VerticalAlignment CopyVertical(VerticalAlignment verticalalignSrc)
        {
            if (verticalalignSrc.Equals(VerticalAlignment.Bottom))
                return VerticalAlignment.Bottom;
            else if (verticalalignSrc.Equals(VerticalAlignment.Top))
                return VerticalAlignment.Top;
            else
                return VerticalAlignment.Center;
        }
        /// <summary>
        /// Copies and stores the properties of each child element into the outArray.
        /// </summary>
        public static void InitProperty(UIElement[] inArray, List<PropertySaver> outArray)
        {
            // Adds exactly one PropertySaver per element, in input order, so the output index
            // matches the element index. Elements that are not TextBox, Image or GridSplitter
            // still get an entry holding only their grid placement.
            foreach (UIElement presenter in inArray)
            {
                // These attached values default to row or column 0 and span 1 when the element
                // never set them.
                int iRow = Grid.GetRow(presenter);
                int iColumn = Grid.GetColumn(presenter);
                int iRowSpan = Grid.GetRowSpan(presenter);
                int iColumnSpan = Grid.GetColumnSpan(presenter);
                PropertySaver savedProperty = new PropertySaver();
                if (presenter is TextBox)
                {
                   TextBox textBox = (TextBox)presenter;
                    savedProperty.HeaderFooterElementTextHorizontalAlign = CopyAlign(textBox.TextAlignment);
                    savedProperty.HeaderFooterElementTextVerticalAlign = CopyVertical(textBox.VerticalContentAlignment);
                    savedProperty.HeaderFooterElementFontStyle = CopyStyle(textBox.FontStyle);
                    savedProperty.HeaderFooterElementFontWeight = CopyWeight(textBox.FontWeight);
                    // A fresh FontFamily built from the family name, so the snapshot does not
                    // share the element's instance.
                    savedProperty.HeaderFooterElementFontFamily = new FontFamily(textBox.FontFamily.Source);
                    savedProperty.HeaderFooterElementFontSize = textBox.FontSize;
                    savedProperty.HeaderFooterElementBackground = CopyBackgroundColor(textBox.Background);
                    savedProperty.HeaderFooterElementTextColor = CopyTextColor(textBox.Foreground);
                    savedProperty.HeaderFooterElementTextDecoration = CopyDecoration(textBox.TextDecorations);
                    savedProperty.HeaderFooterElementText = textBox.Text;
                }
                else if (presenter is Image)
                {
                    Image image = (Image)presenter;

                    // With no source, the saved image stays null and a later restore leaves the
                    // element's current Source unchanged.
                    if (image.Source != null)
                    {
                        savedProperty.HeaderFooterElementImageSource = image.Source.Clone();
                    }
                }
                else if (presenter is GridSplitter)
                {
                    GridSplitter gridSplitter = (GridSplitter)presenter;

                    savedProperty.HeaderFooterElementBackground = gridSplitter.Background.Clone();

                    if (gridSplitter.OpacityMask != null)
                    {
                        savedProperty.HeaderFooterElementGridlineOpacityMask = gridSplitter.OpacityMask.Clone();
                    }

                    // Width and Height are copied as is, including NaN when the splitter sizes
                    // automatically.
                    savedProperty.HeaderFooterElementWidth = gridSplitter.Width;
                    savedProperty.HeaderFooterElementHeight = gridSplitter.Height;
                }
                savedProperty.HeaderFooterElementRow = iRow;
                savedProperty.HeaderFooterElementColumn = iColumn;
                savedProperty.HeaderFooterElementRowSpan = iRowSpan;
                savedProperty.HeaderFooterElementColumnSpan = iColumnSpan;
                outArray.Add(savedProperty);
            }

            App.CollectGarbage();
        }

        /// <summary>
        /// Captures the previous and the current state of a grid.
        /// </summary>
        /// <param name="grd">grid whose state is captured</param>
        public GridOperationCommand(Grid grd, UIElement[] oldGridUieArray, List<PropertySaver> oldPropertiesArray, RowDefinition[] oldRowDefinitionArray, ColumnDefinition[] oldColumnDefinitionArray, Brush oldGridBackground)
        {            
            // If any of these inputs is null, every snapshot field and the grid reference stay
            // unset.
            if (grd == null || oldGridUieArray == null || oldRowDefinitionArray == null || oldColumnDefinitionArray == null || oldGridBackground == null)
            {
                return;
            }

            commandString = "Grid Operation ";

            // Array copies hold the same element and definition objects, not duplicates, so the
            // saved PropertySaver values are what restore each element's appearance.
            oldgriduieArray = new UIElement[oldGridUieArray.Count()];
            oldGridUieArray.CopyTo(oldgriduieArray, 0);
            oldproperty = new PropertySaver[oldPropertiesArray.Count()];
            oldPropertiesArray.CopyTo(oldproperty, 0);
            oldrowDefinitionArray = new RowDefinition[oldRowDefinitionArray.Count()];
            oldRowDefinitionArray.CopyTo(oldrowDefinitionArray, 0);
            oldcolumnDefinitionArray = new ColumnDefinition[oldColumnDefinitionArray.Count()];
            oldColumnDefinitionArray.CopyTo(oldcolumnDefinitionArray,0);
            // Cloned so that changes to the caller's brush after the edit cannot alter the before
            // state.
            oldgridbackground = oldGridBackground.Clone();

            // The grid's current children, taken after the edit, become the state that Execute
            // restores.
            newgriduieArray = new UIElement[grd.Children.Count];
            grd.Children.CopyTo(newgriduieArray, 0);
            newproperty = new List<PropertySaver>();
            // Reads the live property values now, so Execute can later put them back even if the
            // same elements were changed in between.
            InitProperty(newgriduieArray, newproperty);
            newrowDefinitionArray = new RowDefinition[grd.RowDefinitions.Count];
            grd.RowDefinitions.CopyTo(newrowDefinitionArray, 0);
            newcolumnDefinitionArray = new ColumnDefinition[grd.ColumnDefinitions.Count];
            grd.ColumnDefinitions.CopyTo(newcolumnDefinitionArray, 0);
            // Cloned for the same reason as the old background.
            newgridbackground = grd.Background.Clone();

            grid = grd;

            App.CollectGarbage();
        }

        public void Execute()      
        {

            // Clearing must come first: a WPF element or row or column definition can belong to
            // only one parent, and re-adding one still attached would throw.
            grid.Children.Clear();
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();

            App.CollectGarbage();

            //Add the rows back to the grid
            foreach (var row in newrowDefinitionArray)
            {
                grid.RowDefinitions.Add(row);
            }
            //Add the columns back to the grid
            foreach (var column in newcolumnDefinitionArray)
            {
                grid.ColumnDefinitions.Add(column);
            }

            // Relies on newproperty having one entry per element in the same order, which
            // InitProperty guarantees.
            for (int i = 0; i < newgriduieArray.Count(); i++)
            {
                UIElement tempElem = newgriduieArray[i];
                PropertySaver property = newproperty[i];

                if (tempElem is TextBox)
                {
                    TextBox uiele = (TextBox )tempElem;
                    uiele.TextAlignment = CopyAlign(property.HeaderFooterElementTextHorizontalAlign);
                    uiele.VerticalContentAlignment = CopyVertical(property.HeaderFooterElementTextVerticalAlign);
                    uiele.FontStyle = CopyStyle(property.HeaderFooterElementFontStyle);
                    uiele.FontWeight = CopyWeight(property.HeaderFooterElementFontWeight);
                    // A fresh FontFamily per restore keeps the element from sharing the snapshot's
                    // instance.
                    uiele.FontFamily = new FontFamily(property.HeaderFooterElementFontFamily.Source); ;
                    uiele.FontSize = property.HeaderFooterElementFontSize;
                    uiele.Background = CopyBackgroundColor(property.HeaderFooterElementBackground);
                    uiele.Foreground = CopyTextColor(property.HeaderFooterElementTextColor);
                    uiele.TextDecorations = CopyDecoration(property.HeaderFooterElementTextDecoration);
                    uiele.Text = property.HeaderFooterElementText;
                }
                else if (tempElem is Image)
                {
                    Image uiele = (Image)tempElem;

                    // A null saved source leaves the element's current Source untouched.
                    if (property.HeaderFooterElementImageSource != null)
                    {
                        uiele.Source = property.HeaderFooterElementImageSource.Clone();
                    }
                }
                else if (tempElem is GridSplitter)
                {
                    GridSplitter uiele = (GridSplitter)tempElem;

                    uiele.Background = property.HeaderFooterElementBackground.Clone();

                    if (property.HeaderFooterElementGridlineOpacityMask != null)
                    {
                        uiele.OpacityMask = property.HeaderFooterElementGridlineOpacityMask.Clone();
                    }

                    uiele.Width = property.HeaderFooterElementWidth;
                    uiele.Height = property.HeaderFooterElementHeight;
                }

                // Placement is applied on every path, so elements of any other type still return
                // to their saved cell and span.
                Grid.SetRow(tempElem, property.HeaderFooterElementRow);
                Grid.SetRowSpan(tempElem, property.HeaderFooterElementRowSpan);
                Grid.SetColumn(tempElem, property.HeaderFooterElementColumn);
                Grid.SetColumnSpan(tempElem, property.HeaderFooterElementColumnSpan);

                // Children are added in array order, which also fixes their drawing order: later
                // children render above earlier ones.
                grid.Children.Add(tempElem);
            }

            // The stored brush instance itself is assigned rather than a copy, so repeated Execute
            // calls put the same object back.
            grid.Background = newgridbackground;  //Restore new background of grid.


           
        }

        public void UnExecute()
        {

            // Mirrors Execute using the before snapshot; clearing first detaches the after-edit
            // children and definitions.
            grid.Children.Clear();
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();

            App.CollectGarbage();
            
            //Add the rows back to the grid
            foreach (var row in oldrowDefinitionArray)
            {
                grid.RowDefinitions.Add(row);
            }
            //Add the columns back to the grid
            foreach (var column in oldcolumnDefinitionArray)
            {
                grid.ColumnDefinitions.Add(column);
            }

            // Requires oldproperty to have at least as many entries as oldgriduieArray, in
            // matching order, or indexing fails partway through the rebuild.
            for (int i = 0; i < oldgriduieArray.Count(); i++)
            {
                UIElement tempElem = oldgriduieArray[i];
               PropertySaver property = oldproperty[i];

                if (tempElem is TextBox)
                {
                    TextBox uiele = (TextBox)tempElem;
                    uiele.TextAlignment = CopyAlign(property.HeaderFooterElementTextHorizontalAlign);
                    uiele.VerticalContentAlignment = CopyVertical(property.HeaderFooterElementTextVerticalAlign);
                    uiele.FontStyle = CopyStyle(property.HeaderFooterElementFontStyle);
                    uiele.FontWeight = CopyWeight(property.HeaderFooterElementFontWeight);
                    uiele.FontFamily = new FontFamily(property.HeaderFooterElementFontFamily.Source); ;
                    uiele.FontSize = property.HeaderFooterElementFontSize;
                    uiele.Background = CopyBackgroundColor(property.HeaderFooterElementBackground);
                    uiele.Foreground = CopyTextColor(property.HeaderFooterElementTextColor);
                    uiele.TextDecorations = CopyDecoration(property.HeaderFooterElementTextDecoration);
                    uiele.Text = property.HeaderFooterElementText;
                }
                else if (tempElem is Image)
                {
                    Image uiele = (Image)tempElem;

                    if (property.HeaderFooterElementImageSource != null)
                    {
                        uiele.Source = property.HeaderFooterElementImageSource.Clone();
                    }
                }
                else if (tempElem is GridSplitter)
                {
                    GridSplitter uiele = (GridSplitter)tempElem;

                    uiele.Background = property.HeaderFooterElementBackground.Clone();

                    if (property.HeaderFooterElementGridlineOpacityMask != null)
                    {
                        uiele.OpacityMask = property.HeaderFooterElementGridlineOpacityMask.Clone();
                    }

                    uiele.Width = property.HeaderFooterElementWidth;
                    uiele.Height = property.HeaderFooterElementHeight;
                }

                Grid.SetRow(tempElem, property.HeaderFooterElementRow);
                Grid.SetRowSpan(tempElem, property.HeaderFooterElementRowSpan);
                Grid.SetColumn(tempElem, property.HeaderFooterElementColumn);
                Grid.SetColumnSpan(tempElem, property.HeaderFooterElementColumnSpan);

                grid.Children.Add(tempElem);
            }

            // As in Execute, the stored clone itself becomes the grid background.
            grid.Background = oldgridbackground;  //Restore old background of grid.

           
        }

    }
}
