/*
 * Builds FixedDocument objects and resource dictionaries from the configured style XAML, then
 * derives extra styles from it. MakeFixedDocumentWithStyles wraps the configured resources element
 * in a FixedDocument, renaming it from FlowDocument.Resources, and parses the result with
 * XamlReader. InsertResources then changes that dictionary in this order: it optionally strips
 * white TextElement backgrounds, adds TextElement copies of the table styles, and adds TextBlock
 * copies of the text styles' padding and margin. The public helpers look up styles by key and
 * build combined styles named base_ext.
 */
using System.Windows.Documents;

using System.Windows.Markup;
using System.Windows.Controls;
using System.Xml.Linq;

 

using System;
using System.Windows;
using System.Collections.Generic;
using System.Collections;
namespace SolreVex.Report.Fx {
public class DocumentCreator {
public static FixedDocument Create(bool doAddResources) {
var document = MakeFixedDocumentWithStyles(doAddResources);
if (doAddResources)
InsertResources(document.Resources);
return document;
}

public static ResourceDictionary CreateResources() {
var resources = MakeResources();
if (resources != null)
InsertResources(resources);
return resources;
}

/// <summary>
/// The configured resources are added only when their root element is FlowDocument.Resources; any
/// other root yields a document without styles. Parse output that is not a FixedDocument gives
/// null.
/// </summary>
private static FixedDocument MakeFixedDocumentWithStyles(bool doCreateStyles) {
XNamespace ns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
XElement documentElem = new XElement(ns + "FixedDocument",
new XAttribute("xmlns", ns.NamespaceName),
new XAttribute(XNamespace.Xmlns + "x", "http://schemas.microsoft.com/winfx/2006/xaml"));
if (doCreateStyles) {
XElement resourcesElem = new XElement(App.DataModel.Configuration.StyleResources.AllStyles);
if (resourcesElem.Name == ns + "FlowDocument.Resources") {
resourcesElem.Name = ns + "FixedDocument.Resources";
documentElem.Add(resourcesElem);
}
}
return XamlReader.Parse(documentElem.ToString(SaveOptions.DisableFormatting)) as FixedDocument;
}

private static void InsertResources(IDictionary resources) {
// White backgrounds are stripped unless IsNotHighlighting is set.
if (!App.StartupArguments.IsNotHighlighting)
RemoveWhiteTextElementBackground(resources);
AddTableTextElementStyles(resources);
AddTextBlockStyles(resources);
}
private static ResourceDictionary MakeResources() {
var document = MakeFixedDocumentWithStyles(true);
if (document != null)
return document.Resources;
return null;
}

private static void RemoveWhiteTextElementBackground(IDictionary resources) {
foreach (var key in resources.Keys) {
var style = resources[key] as Style;
if ((style != null) && (style.TargetType == typeof(TextElement))) {
// Setters are collected first and removed after the loop, since style.Setters is being enumerated.
var removeSetters = new List<SetterBase>();
foreach (var setterBase in style.Setters) {
var setter = setterBase as Setter;
if (setter != null) {
var property = setter.Property;
if ((property.OwnerType == typeof(TextElement)) &&
(property.PropertyType == typeof(System.Windows.Media.Brush)) &&
(property.Name == "Background")) {
var brush = setter.Value as System.Windows.Media.SolidColorBrush;
if ((brush != null) && (brush.Color == System.Windows.Media.Colors.White))
removeSetters.Add(setter);
}
}
}
foreach (var setter in removeSetters) {
style.Setters.Remove(setter);
}
}
}
}
/// <summary>
/// For each listed table style that is present, copies every setter except the
/// TextElement.Background brush into a new TextElement style keyed like
/// STATICHEADER_FX_TEXTELEMENT. A style left with no setters is not added.
/// </summary>
private static void AddTableTextElementStyles(IDictionary resources) {
var tableStyles = new List<string> { "STATICHEADER", "STATICCONTENT", "HEADER", "HEADERSMALL", "CONTENT", "CONTENTSMALL" };
foreach (var tableStyle in tableStyles) {
var baseTableStyle = resources[tableStyle] as Style;
if (baseTableStyle != null) {
var textElementStyle = new Style(typeof(TextElement));
foreach (var setterBase in baseTableStyle.Setters) {
bool doAddSetter = true;
var setter = setterBase as Setter;
if (setter != null) {
var property = setter.Property;
if ((property.OwnerType == typeof(TextElement)) &&
(property.PropertyType == typeof(System.Windows.Media.Brush)) &&
(property.Name == "Background"))
doAddSetter = false;
}
if (doAddSetter)
textElementStyle.Setters.Add(setter);
}
if (textElementStyle.Setters.Count > 0) {
var textElementStyleKey = tableStyle + "_FX_TEXTELEMENT";
// IDictionary.Add does not overwrite, so an existing key of this name makes the call throw.
resources.Add(textElementStyleKey, textElementStyle);
}
}
}
}
/// <summary>
/// Maps only the Block.Padding and Block.Margin setters onto the TextBlock properties, so H1 yields
/// H1_FX_TEXTBLOCK; all other setters are dropped.
/// </summary>
private static void AddTextBlockStyles(IDictionary resources) {
var textStyles = new List<string> { "H1", "H2", "H3", "H4", "REF", "APPTEXT", "DESCRIPTION", "USERTEXT" };
foreach (var textStyle in textStyles) {
var baseTextStyle = resources[textStyle] as Style;
if (baseTextStyle != null) {
var textBlockStyle = new Style(typeof(TextBlock));
foreach (var setterBase in baseTextStyle.Setters) {
var setter = setterBase as Setter;
if (setter != null) {
var property = setter.Property;
if ((property.OwnerType == typeof(Block)) &&
(property.PropertyType == typeof(Thickness))) {
if (property.Name == "Padding")
textBlockStyle.Setters.Add(new Setter(TextBlock.PaddingProperty, setter.Value));
else if (property.Name == "Margin")
textBlockStyle.Setters.Add(new Setter(TextBlock.MarginProperty, setter.Value));
}
}
}
if (textBlockStyle.Setters.Count > 0) {
var textBlockStyleKey = textStyle + "_FX_TEXTBLOCK";
resources.Add(textBlockStyleKey, textBlockStyle);
}
}
}
}

/// <summary>
/// Returns null for a null or empty key, and when the stored value is not a Style.
/// </summary>
public static Style FindResourceStyle(IDictionary resources, string styleKey) {
if (String.IsNullOrEmpty(styleKey))
return null;
Style style = resources[styleKey] as Style;
return style;
}

public static string CombineResourceStyleKey(string baseStyleKey, string extStyleKey) {
string combinedStyleKey = baseStyleKey + "_" + extStyleKey;
return combinedStyleKey;
}

/// <summary>
/// Returns null when there is no base style, and the base style itself when there is no extension
/// style. Otherwise the new style targets the extension's type, is based on the base style and
/// carries the extension's setters. It is stored through the indexer under the combined key,
/// replacing any earlier one; H1 with SUBSCRIPT gives H1_SUBSCRIPT.
/// </summary>
public static Style AddCombinedStyle(IDictionary resources, string baseStyleKey, string extStyleKey) {
Style baseStyle = FindResourceStyle(resources, baseStyleKey);
if (baseStyle == null)
return null;
Style extStyle = FindResourceStyle(resources, extStyleKey);
if (extStyle == null)
return baseStyle;
Style combinedStyle = new Style(extStyle.TargetType, baseStyle);
foreach (var setter in extStyle.Setters)
combinedStyle.Setters.Add(setter);
string combinedStyleKey = DocumentCreator.CombineResourceStyleKey(baseStyleKey, extStyleKey);
resources[combinedStyleKey] = combinedStyle;
return combinedStyle;
}

private static void AddCombinedStyles(IDictionary resources) {
var textStyles = new List<string> { "H1", "H2", "H3", "H4", "REF", "APPTEXT", "DESCRIPTION", "USERTEXT" };
var combinedTextExtStyleKeys = new List<string> { "SUBSCRIPT", "SUPERSCRIPT" };
foreach (var textStyle in textStyles) {
foreach (var combinedTextExtStyleKey in combinedTextExtStyleKeys) {
DocumentCreator.AddCombinedStyle(resources, textStyle, combinedTextExtStyleKey);
}
}
}

}
}
