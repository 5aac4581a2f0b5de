using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

using System.Reflection;
using System.Reflection.Emit;

using Dundas.Charting.WinControl;
using Dundas.Charting.WinControl.ChartTypes;

using App.ChartLabels;

namespace Dundas.Charting.Utilities
{
    /// <summary>
    /// Class that contains methods that provide access to some internal methods.
    /// </summary>
    public class CustomChartTypeHelper
    {
        private static ChartFactory chartGetter;
        private static MarkerPainter markerPainter;
        private static DynamicMethod chartGetterMethod;
        private static DataPointTextFormatter dataPointFormatter;
        private static AnnotationTextFormatter annotationFormatter;
        private static SeriesTextFormatter seriesFormatter;
        private static LegendItemTextFormatter legendItemFormatter;
        private static HotRegionBuilder hotRegionBuilder;
        private static MapAreaAdder mapAreaAdder;
        private static TextPainter textPainter;
        private static HotRegionTooltipBuilder hotRegionTooltipBuilder;

        private static void CreateChartGetter() { string methodName = StringLookup.Resolve("");
            {
                Type chartType = typeof(Chart);
                // The dynamic method is attached to CommonElements with visibility checks skipped,
                // so its body may call the non-public getter. It takes the CommonElements as its
                // only argument and returns a Chart.
                chartGetterMethod = new DynamicMethod(methodName, chartType, new Type[] { typeof(CommonElements) }, typeof(CommonElements), true);
                // The property is searched among non-public instance members only. A public
                // property with the same name would not be found here.
                PropertyInfo chartProperty = typeof(CommonElements).GetProperty(StringLookup.Resolve("ᒬᓑᓊᓛᓝ"), BindingFlags.NonPublic | BindingFlags.Instance);

                MethodInfo getChartMethod = chartProperty.GetGetMethod(true);

                ILGenerator generator = chartGetterMethod.GetILGenerator();

                generator.Emit(OpCodes.Ldarg_0);
                generator.EmitCall(OpCodes.Call, getChartMethod, null);
                generator.Emit(OpCodes.Ret);
                // The emitted body loads the argument, calls the getter and returns. The
                // ChartFactory delegate must therefore take one CommonElements and return a Chart,
                // or CreateDelegate throws.
                chartGetter = (ChartFactory)chartGetterMethod.CreateDelegate(typeof(ChartFactory));
            }
        }
        /// <summary>
        /// Creates delegate for specific method.
        /// </summary>
        /// <param name="type">Type that declares the method.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="delegateType">Type of the delegate to create.</param>
        /// <param name="returnType">Return type of the method.</param>
        /// <param name="paramCount">Number of the method parameters.</param>
        /// <returns>Delegate that calls the method.</returns>
        private static Delegate CreateMethodDelegate(Type type, string methodName, Type delegateType, Type returnType, int paramCount)
        {
            // Only non-public instance methods are searched. Overloads are told apart by parameter
            // count and return type, and the first match in reflection order is used.
            MethodInfo[] methods = type.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (MethodInfo method in methods)
            {
                if (method.Name == methodName && method.GetParameters().Length == paramCount)
                {
                    // A null return type stands for void, so void methods can be requested without
                    // passing typeof(void).
                    if (method.ReturnType == returnType || (method.ReturnType == typeof(void) && returnType == null))
                    {
                        return CreateMethodDelegate(type, method, delegateType, returnType);
                    }
                }
            }
            // Reached when no overload matches both the parameter count and the return type.
            throw new Exception(StringLookup.Resolve("ᒬᓊᓗᓗᓘᓝᒉᓏᓒᓗᓍᒉᓊᒉᓖᓎᓝᓑᓘᓍ"));
        }

        /// <summary>
        /// Creates delegate for specific method.
        /// </summary>
        /// <param name="type">Type that declares the method.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="delegateType">Type of the delegate to create.</param>
        /// <param name="returnType">Return type of the method.</param>
        /// <returns>Delegate that calls the method.</returns>
        private static Delegate CreateMethodDelegate(Type type, string methodName, Type delegateType, Type returnType)
        {
            // This overload expects exactly one non-public instance method with this name. With
            // several overloads GetMethod throws AmbiguousMatchException, and with none it returns
            // null.
            MethodInfo method = type.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
            return CreateMethodDelegate(type, method, delegateType, returnType);
        }

        /// <summary>
        /// Creates delegate for specific method.
        /// </summary>
        /// <param name="type">Type that declares the method.</param>
        /// <param name="method">Method to call.</param>
        /// <param name="delegateType">Type of the delegate to create.</param>
        /// <param name="returnType">Return type of the method.</param>
        /// <returns>Delegate that calls the method.</returns>
        private static Delegate CreateMethodDelegate(Type type, MethodInfo method, Type delegateType, Type returnType)
        {
            // The first parameter of the dynamic method is the instance the call is made on. It is
            // followed by the target's own parameters in order, so the delegate type must list the
            // instance first.
            List<Type> paramTypes = new List<Type>();
            ParameterInfo[] parameters = method.GetParameters(); int paramLength = parameters.Length;

            paramTypes.Add(type);
            for (int i = 0; i < paramLength; i++)
            {
                paramTypes.Add(parameters[i].ParameterType);
            }

            // Attaching the dynamic method to the declaring type, with visibility checks skipped,
            // lets it call the non-public target method.
            DynamicMethod dynamicMethod = new DynamicMethod(StringLookup.Resolve(""), returnType, paramTypes.ToArray(), type, true);
            // ----- Method body -------
            ILGenerator generator = dynamicMethod.GetILGenerator();
            // Argument 0 is the instance. Each target parameter i is then loaded from argument i +
            // 1, matching the list built above.
            generator.Emit(OpCodes.Ldarg_0);
            for (short i = 0; i < paramLength; i++)
            {
                generator.Emit(OpCodes.Ldarg_S, i + 1);
            }
            // A plain call is emitted, not a virtual call, so the method found on the given type
            // runs even if a subclass overrides it.
            generator.EmitCall(OpCodes.Call, method, null);
            generator.Emit(OpCodes.Ret);
            return dynamicMethod.CreateDelegate(delegateType);
        }

        /// <summary>
        /// Every delegate is built once, when the class is first touched. If a member lookup finds
        /// nothing, the type initializer fails, and every later use of this class throws
        /// TypeInitializationException.
        /// </summary>
        static CustomChartTypeHelper()
        {
            CreateChartGetter();
            markerPainter = (MarkerPainter)CreateMethodDelegate(typeof(ChartGraphics), StringLookup.Resolve("ᒭᓛᓊᓠᒶᓊᓛᓔᓎᓛᒪᓋᓜ"), typeof(MarkerPainter), null);
            legendItemFormatter = (LegendItemTextFormatter)CreateMethodDelegate(typeof(LegendItem), StringLookup.Resolve("ᒻᓎᓙᓕᓊᓌᓎᒴᓎᓢᓠᓘᓛᓍᓜ"), typeof(LegendItemTextFormatter), typeof(string));
            seriesFormatter = (SeriesTextFormatter)CreateMethodDelegate(typeof(Series), StringLookup.Resolve("ᒻᓎᓙᓕᓊᓌᓎᒴᓎᓢᓠᓘᓛᓍᓜ"), typeof(SeriesTextFormatter), typeof(string));
            annotationFormatter = (AnnotationTextFormatter)CreateMethodDelegate(typeof(Annotation), StringLookup.Resolve("ᒻᓎᓙᓕᓊᓌᓎᒴᓎᓢᓠᓘᓛᓍᓜ"), typeof(AnnotationTextFormatter), typeof(string));
            // Unlike the other text formatters, the data point one is matched by its two
            // parameters: the string and the flag for the label event.
            dataPointFormatter = (DataPointTextFormatter)CreateMethodDelegate(typeof(DataPoint), StringLookup.Resolve("ᒻᓎᓙᓕᓊᓌᓎᒴᓎᓢᓠᓘᓛᓍᓜ"), typeof(DataPointTextFormatter), typeof(string), 2);

            // This overload is picked by its exact signature, the one that takes coordinates, a
            // point, a series name and a point index. It backs the AddHotRegion overload that
            // takes a float array.
            MethodInfo graphHotRegionListAddMethod = typeof(HotRegionsList).GetMethod(StringLookup.Resolve("ᒪᓍᓍᒱᓘᓝᒻᓎᓐᓒᓘᓗ"), BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(ChartGraphics), typeof(GraphicsPath), typeof(bool), typeof(float[]), typeof(DataPoint), typeof(string), typeof(int) }, null);
            hotRegionBuilder = (HotRegionBuilder)CreateMethodDelegate(typeof(HotRegionsList), graphHotRegionListAddMethod, typeof(HotRegionBuilder), null);

            // This overload takes a rectangle and a series name. It backs the AddHotRegion
            // overload that takes a RectangleF.
            MethodInfo graphHotRegionListAddMethod2 = typeof(HotRegionsList).GetMethod(StringLookup.Resolve("ᒪᓍᓍᒱᓘᓝᒻᓎᓐᓒᓘᓗ"), BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(ChartGraphics), typeof(RectangleF), typeof(string), typeof(string), typeof(string), typeof(object), typeof(ChartElementType), typeof(string) }, null);
            mapAreaAdder = (MapAreaAdder)CreateMethodDelegate(typeof(HotRegionsList), graphHotRegionListAddMethod2, typeof(MapAreaAdder), null);

            // The overload is matched on all fifteen parameter types. Any change in the library's
            // signature leaves the method null, and the type initializer then fails.
            MethodInfo graphDrawLabelStringMethod = typeof(ChartGraphics).GetMethod(StringLookup.Resolve("ᒭᓛᓊᓠᒹᓘᓒᓗᓝᒵᓊᓋᓎᓕᒼᓝᓛᓒᓗᓐᒻᓎᓕ"), BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(CommonElements), typeof(string), typeof(Font), typeof(Brush), typeof(PointF), typeof(StringFormat), typeof(int), typeof(RectangleF), typeof(Color), typeof(Color), typeof(int), typeof(ChartDashStyle), typeof(Series), typeof(DataPoint), typeof(int) }, null);
            textPainter = (TextPainter)CreateMethodDelegate(typeof(ChartGraphics), graphDrawLabelStringMethod, typeof(TextPainter), null);

            // This overload takes a path, tooltip, link and map attributes. It backs the
            // AddHotRegion overload that takes a selected object.
            MethodInfo graphHotRegionListAddMethod3 = typeof(HotRegionsList).GetMethod(StringLookup.Resolve("ᒪᓍᓍᒱᓘᓝᒻᓎᓐᓒᓘᓗ"), BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(ChartGraphics), typeof(GraphicsPath), typeof(bool), typeof(string), typeof(string), typeof(string), typeof(object), typeof(ChartElementType) }, null);
            hotRegionTooltipBuilder = (HotRegionTooltipBuilder)CreateMethodDelegate(typeof(HotRegionsList), graphHotRegionListAddMethod3, typeof(HotRegionTooltipBuilder), null);
        }

        /// <summary>
        /// Draws symbol at a point on the specified rectangle.
        /// </summary>
        /// <param name="graph">Chart Graphics.</param>
        /// <param name="point">Point of center.</param>
        /// <param name="markerStyle">Style of symbol.</param>
        /// <param name="markerSize">Size of symbol.</param>
        /// <param name="markerColor">Color of symbol.</param>
        /// <param name="markerBorderColor">The border color of the symbol.</param>
        /// <param name="markerBorderSize">The border size of the symbol in pixels.</param>
        /// <param name="markerImage">The location of the image to use as a symbol and the image's size. If no image location is specified here, the symbol will be drawn according to the location, color and border properties.</param>
        /// <param name="markerImageTranspColor">Color to be used as the transparent color in the image specified by markerImage.</param>
        /// <param name="shadowSize">The size of the shadow in pixels.</param>
        /// <param name="shadowColor">The color of the shadow.</param>
        /// <param name="imageScaleRect">A custom scales rectangle used to divide image into 9 regions.</param>
        /// <param name="forceAntiAlias">Method should draw symbol using anti aliasing flag.</param>
        public static void DrawMarkerAbs(ChartGraphics graph, PointF point, MarkerStyle markerStyle, int markerSize, Color markerColor, Color markerBorderColor, int markerBorderSize, string markerImage, Color markerImageTranspColor, int shadowSize, Color shadowColor, RectangleF imageScaleRect, bool forceAntiAlias)
        {
            // Any exception from the marker routine is caught here and not passed on to the
            // caller.
            try
            {
                markerPainter(graph, point, markerStyle, markerSize, markerColor, markerBorderColor, markerBorderSize, markerImage, markerImageTranspColor, shadowSize, shadowColor, imageScaleRect, forceAntiAlias);
            }
            catch (Exception ex)
            {
                new ChartHelperClassException(StringLookup.Resolve("ᒭᓛᓊᓠᒶᓊᓛᓔᓎᓛᒪᓋᓜᒉᓍᓎᓕᓎᓐᓊᓝᓎᒉᓌᓊᓕᓕ"), ex);
            }
        }

        /// <summary>
        /// Draws symbol at a point on the specified rectangle. This overloaded method gets parameters of symbol from Series and DataPoint object.
        /// </summary>
        /// <param name="graph">Chart Graphics.</param>
        /// <param name="series">The Series object related to the symbol.</param>
        /// <param name="dataPoint">Data point that is related to the symbol.</param>
        /// <param name="point">Symbol center point.</param>
        public static void DrawPointMarkerAbs(ChartGraphics graph, Series series, DataPoint dataPoint, PointF point)
        {
            // An empty scale rectangle is passed, and the marker image is drawn without
            // nine-region scaling.
            RectangleF rect = RectangleF.Empty;
            // Shadow settings come from the series, while all marker settings come from the point.
            // Anti-aliasing is always forced.
            DrawMarkerAbs(graph, point, dataPoint.MarkerStyle, dataPoint.MarkerSize, dataPoint.MarkerColor, dataPoint.MarkerBorderColor, dataPoint.MarkerBorderWidth, dataPoint.MarkerImage, dataPoint.MarkerImageTranspColor, series.ShadowOffset, series.ShadowColor, rect, true);
        }

        /// <summary>
        /// Draws symbol at a point on the specified rectangle in relative coordinate. This overloaded method gets parameters of symbol from Series and DataPoint object.
        /// </summary>
        /// <param name="graph">Chart Graphics.</param>
        /// <param name="series">The Series object related to the symbol.</param>
        /// <param name="dataPoint">Data point that is related to the symbol.</param>
        /// <param name="point">Symbol center point.</param>
        public static void DrawPointMarkerRel(ChartGraphics graph, Series series, DataPoint dataPoint, PointF point)
        {
            // The relative point is converted to absolute coordinates before drawing.
            DrawPointMarkerAbs(graph, series, dataPoint, graph.GetAbsolutePoint(point));
        }
        /// <summary>
        /// Draws symbol at a point on the specified rectangle in relative coordinate.
        /// </summary>
        /// <param name="graph">Chart Graphics.</param>
        /// <param name="point">Point of symbol center.</param>
        /// <param name="markerStyle">Style of symbol.</param>
        /// <param name="markerSize">Size of symbol.</param>
        /// <param name="markerColor">Color of symbol.</param>
        /// <param name="markerBorderColor">The border color of the symbol.</param>
        /// <param name="markerBorderSize">The border size of the symbol in pixels.</param>
        /// <param name="markerImage">The location of the image to use as a symbol and the image's size. If no image location is specified here, the symbol will be drawn according to the location, color and border properties.</param>
        /// <param name="markerImageTranspColor">Color to be used as the transparent color in the image specified by markerImage.</param>
        /// <param name="shadowSize">The size of the shadow in pixels.</param>
        /// <param name="shadowColor">The color of the shadow.</param>
        /// <param name="imageScaleRect">A custom scales rectangle used to divide image into 9 regions.</param>
        public static void DrawMarkerRel(ChartGraphics graph, PointF point, MarkerStyle markerStyle, int markerSize, Color markerColor, Color markerBorderColor, int markerBorderSize, string markerImage, Color markerImageTranspColor, int shadowSize, Color shadowColor, RectangleF imageScaleRect)
        {
            DrawMarkerAbs(graph, graph.GetAbsolutePoint(point), markerStyle, markerSize,
             markerColor, markerBorderColor, markerBorderSize, markerImage, markerImageTranspColor, shadowSize, shadowColor, imageScaleRect, true);
        }

        /// <summary>
        /// Retrieves refference to the Chart.
        /// </summary>
        /// <param name="common">CommonElements</param>
        /// <returns>Chart.</returns>
        public static Chart GetChart(CommonElements common)
        {
            try
            {
                return chartGetter(common);
            }
            catch (Exception ex)
            {
                throw new ChartHelperClassException(StringLookup.Resolve("ᒰᓎᓝᒬᓑᓊᓛᓝᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗ"), ex);
            }
        }

        /// <summary>
        /// Replaces keyword inside a string with actual data points values used to draw chart.
        /// </summary>
        /// <param name="series">Series object.</param>
        /// <param name="strOriginal">String with keywords.</param>
        /// <returns>Retreived String.</returns>
        public static string ReplaceKeywords(Series series, string strOriginal)
        {
            // A null series is rejected before the delegate is invoked, so the caller gets a
            // NullReferenceException with a message and not a ChartHelperClassException.
            if (series == null)
            {
                throw new NullReferenceException(StringLookup.Resolve("ᒼᓎᓛᓒᓎᓜᒉᓛᓎᓏᓎᓛᓎᓗᓌᓎᒉᓒᓜᒉᓗᓞᓕᓕ"));
            }
            // Failures inside the library are wrapped in ChartHelperClassException, with the
            // original exception kept as the inner exception.
            try
            {
                return seriesFormatter(series, strOriginal);
            }
            catch (Exception ex)
            {
                throw new ChartHelperClassException(StringLookup.Resolve("ᒻᓎᓙᓕᓊᓌᓎᒴᓎᓢᓠᓘᓛᓍᓜᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗ"), ex);
            }
        }

        /// <summary>
        /// Replaces keyword inside a string with actual data points values used to draw chart.
        /// </summary>
        /// <param name="annotation">Annotation object.</param>
        /// <param name="strOriginal">String with keywords.</param>
        /// <returns>Retreived String.</returns>
        public static string ReplaceKeywords(Annotation annotation, string strOriginal)
        {
            if (annotation == null)
            {
                throw new NullReferenceException(StringLookup.Resolve("ᒪᓗᓗᓘᓝᓊᓝᓒᓘᓗᒉᓛᓎᓏᓎᓛᓎᓗᓌᓎᒉᓒᓜᒉᓗᓞᓕᓕ"));
            }
            try
            {
                return annotationFormatter(annotation, strOriginal);
            }
            catch (Exception ex)
            {
                throw new ChartHelperClassException(StringLookup.Resolve("ᒻᓎᓙᓕᓊᓌᓎᒴᓎᓢᓠᓘᓛᓍᓜᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗ"), ex);
            }
        }

        /// <summary>
        /// Replaces keyword inside the string with value of the data point.
        /// </summary>
        /// <param name="legend">LegendItem instance.</param>
        /// <param name="strOriginal">String in which keywords should be replaced with there values.</param>
        /// <returns>Returns new string with replaced keywords.</returns>
        public static string ReplaceKeywords(LegendItem legend, string strOriginal)
        {
            if (legend == null)
            {
                throw new NullReferenceException(StringLookup.Resolve("ᒵᓎᓐᓎᓗᓍᒲᓝᓎᓖᒉᓛᓎᓏᓎᓛᓎᓗᓌᓎᒉᓒᓜᒉᓗᓞᓕᓕ"));
            }
            try
            {
                return legendItemFormatter(legend, strOriginal);
            }
            catch (Exception ex)
            {
                throw new ChartHelperClassException(StringLookup.Resolve("ᒻᓎᓙᓕᓊᓌᓎᒴᓎᓢᓠᓘᓛᓍᓜᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗ"), ex);
            }
        }

        /// <summary>
        /// Adds region to the chart region list. Region becomes clickable and hot.
        /// </summary>
        /// <param name="list">List of hot regions.</param>
        /// <param name="graph">Chart Graphics.</param>
        /// <param name="path">Path of the region.</param>
        /// <param name="relativePath">If true then the path is given in relative coordinates.</param>
        /// <param name="toolTip">Tool tip to be displayed when pointer is over the region.</param>
        /// <param name="hRef">Link to be opened when region is clicked or touched.</param>
        /// <param name="mapAreaAttributes">Additional area element attributes in HTML image map (used for client side drill-down).</param>
        /// <param name="selectedObject">Selected object.</param>
        /// <param name="type">Chart Element Type being serialized.</param>
        public static void AddHotRegion(HotRegionsList list, ChartGraphics graph, GraphicsPath path, bool relativePath, string toolTip, string hRef, string mapAreaAttributes, object selectedObject, ChartElementType type)
        {
            try
            {
                hotRegionTooltipBuilder(list, graph, path, relativePath, toolTip, hRef, mapAreaAttributes, selectedObject, type);
            }
            catch (Exception ex)
            {
                throw new ChartHelperClassException(StringLookup.Resolve("ᒪᓍᓍᒱᓘᓝᒻᓎᓐᓒᓘᓗᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗ"), ex);
            }
        }

        /// <summary>
        /// Replaces keyword inside the string with value of the data point.
        /// </summary>
        /// <param name="point">DataPoint instance.</param>
        /// <param name="strOriginal">String in which keywords should be replaced with there values.</param>
        /// <param name="requiredGetDataLabelTextEvent">True if event GetDataLabel must be called.</param>
        /// <returns>Returns new string with replaced keywords.</returns>
        public static string ReplaceKeywords(DataPoint point, string strOriginal, bool requiredGetDataLabelTextEvent)
        {
            // A null point is rejected up front. The same pattern is used for the series,
            // annotation and legend item overloads.
            if (point == null)
            {
                throw new NullReferenceException(StringLookup.Resolve("ᒭᓊᓝᓊᒹᓘᓒᓗᓝᒉᓛᓎᓏᓎᓛᓎᓗᓌᓎᒉᓒᓜᒉᓗᓞᓕᓕ"));
            }
            try
            {
                // The flag is passed on as given. DrawLabels passes false, so the label event is
                // not requested from there.
                return dataPointFormatter(point, strOriginal, requiredGetDataLabelTextEvent);
            }
            catch (Exception ex)
            {
                throw new ChartHelperClassException(StringLookup.Resolve("ᒻᓎᓙᓕᓊᓌᓎᒴᓎᓢᓠᓘᓛᓍᓜᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗ"), ex);
            }
        }

        /// <summary>
        /// Adds region to the chart region list. Region becomes clickable and hot.
        /// </summary>
        /// <param name="list">HotRegionsList object.</param>
        /// <param name="pointIndex">Point index.</param>
        /// <param name="seriesName">Series
        ///  name.</param>
        /// <param name="coord">Coordinates of the hot region. For example: for rectangle it is X1, Y1, X2, Y2.</param>
        /// <param name="point">DataPoint object.</param>
        /// <param name="path">Path of the region.</param>
        /// <param name="graph">Chart Graphics.</param>
        /// <param name="relativePath">If true then the path is given in relative coordinates.</param>
        public static void AddHotRegion(HotRegionsList list, ChartGraphics graph, GraphicsPath path, bool relativePath, float[] coord, DataPoint point, string seriesName, int pointIndex)
        {
            try
            {
                hotRegionBuilder(list, graph, path, relativePath, coord, point, seriesName, pointIndex);
            }
            catch (Exception ex)
            {
                throw new ChartHelperClassException(StringLookup.Resolve("ᒪᓍᓍᒱᓘᓝᒻᓎᓐᓒᓘᓗᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗ"), ex);
            }
        }
        /// <summary>
        /// Adds region to the chart region list. Region becomes clickable and hot.
        /// </summary>
        /// <param name="list">HotRegionsList object.</param>
        /// <param name="graph">Chart Graphics.</param>
        /// <param name="rectArea">Area of the hot rectangle region given in relative coordinates.</param>
        /// <param name="toolTip">Tool tip to be displayed when pointer is over the region.</param>
        /// <param name="hRef">Link to be opened when region is clicked or touched.</param>
        /// <param name="mapAreaAttributes">Additional area element attributes in HTML image map (used for client side drill-down).</param>
        /// <param name="selectedObject">Selected object.</param>
        /// <param name="type">Chart Element Type being serialized.</param>
        /// <param name="series">Series name.</param>
        public static void AddHotRegion(HotRegionsList list, ChartGraphics graph, RectangleF rectArea, string toolTip, string hRef, string mapAreaAttributes, object selectedObject, ChartElementType type, string series)
        {
            try
            {
                mapAreaAdder(list, graph, rectArea, toolTip, hRef, mapAreaAttributes, selectedObject, type, series);
            }
            catch (Exception ex)
            {
                throw new ChartHelperClassException(StringLookup.Resolve("ᒪᓍᓍᒱᓘᓝᒻᓎᓐᓒᓘᓗᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗ"), ex);
            }
        }

        /// <summary>
        /// Draws Label text in relative coordinates. 
        /// </summary>
        /// <param name="graph">Chart Graphics Object.</param>
        /// <param name="common">Common Elements object.</param>
        /// <param name="text">Text to draw.</param>
        /// <param name="font">Text font.</param>
        /// <param name="brush">Brush to draw string.</param>
        /// <param name="position">Draw position.</param>
        /// <param name="format">Format of the drawing string.</param>
        /// <param name="angle">Label angle.</param>
        /// <param name="backPosition">Background position</param>
        /// <param name="backColor">Back color</param>
        /// <param name="borderColor">Border color</param>
        /// <param name="borderWidth">Border width</param>
        /// <param name="borderStyle">Border style</param>
        /// <param name="series">Series that is beeing drawn</param>
        /// <param name="point">Data point of the Series that is beeing drawn</param>
        /// <param name="pointIndex">The point index in series</param>
        public static void DrawPointLabelStringRel(ChartGraphics graph, CommonElements common, string text, Font font, Brush brush, PointF position, StringFormat format, int angle, RectangleF backPosition, Color backColor, Color borderColor, int borderWidth, ChartDashStyle borderStyle, Series series, DataPoint point, int pointIndex)
        {
            try
            {
                textPainter(graph, common, text, font, brush, position, format, angle, backPosition, backColor, borderColor, borderWidth, borderStyle, series, point, pointIndex);
            }
            catch (Exception ex)
            {
                throw new ChartHelperClassException(StringLookup.Resolve("ᒭᓛᓊᓠᒹᓘᓒᓗᓝᒵᓊᓋᓎᓕᒼᓝᓛᓒᓗᓐᒻᓎᓕᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗ"), ex);
            }
        }

        /// <summary>
        /// Use Refelection to get registered Chart types from Chart Type Registry (in Collection of string).
        /// </summary>
        /// <param name="chart">Chart Object.</param>
        /// <returns>Collection of string.</returns>
        public static StringCollection GetRegisteredChartTypes(Chart chart)
        {
            // The registry is fetched through the chart's service lookup.
            ChartTypeRegistry ctr = (ChartTypeRegistry)chart.GetService(typeof(ChartTypeRegistry));
            PropertyInfo typesPrivateProperty = typeof(ChartTypeRegistry).GetProperty(StringLookup.Resolve("ᓛᓎᓐᓒᓜᓝᓎᓛᓎᓍᒬᓑᓊᓛᓝᒽᓢᓙᓎᓜ"), BindingFlags.NonPublic | BindingFlags.Instance);
            // When the property cannot be found, null is returned and not an empty collection, so
            // callers must check for null.
            if (typesPrivateProperty != null)
            {
                // The registry keys are the chart type names. Hashtable key order is not defined,
                // so the returned order is arbitrary.
                Hashtable types = (Hashtable)typesPrivateProperty.GetValue(ctr, null);
                string[] keys = new string[types.Keys.Count];
                types.Keys.CopyTo(keys, 0);
                StringCollection keysCollection = new StringCollection();
                keysCollection.AddRange(keys);
                return keysCollection;
            }
            return null;
        }

        /// <summary>
        /// Draws extended data labels.
        /// </summary>
        /// <param name="chart">Chart instance.</param>
        /// <param name="area">ChartArea instance.</param>
        /// <param name="graph">Chart graphics.</param>
        /// <param name="common">Chart common elements.</param>
        /// <param name="markerPosition">Marker position.</param>
        /// <param name="markerSize">Marker size.</param>
        /// <param name="point">Data point.</param>
        /// <param name="ser">Series for the data point.</param>
        /// <param name="pointIndex">Index of the point in the series points collection.</param>
        /// <param name="yValueIndex">Y value index to draw.</param>
        /// <param name="labelYValueIndex">Label Y value index to draw.</param>
        public static void DrawLabels(Chart chart, ChartArea area, ChartGraphics graph, CommonElements common, PointF markerPosition, int markerSize, DataPoint point, Series ser, int pointIndex, int yValueIndex, int labelYValueIndex)
        {
            // A label is drawn when the point has label text, or when value labels are switched on
            // for the point or its series (the series setting counts only for non-empty points).
            string strDataPointLabel = point.Label;
            bool showLabelAsValue = point.ShowLabelAsValue;
            if ((!point.Empty && (ser.ShowLabelAsValue || showLabelAsValue || strDataPointLabel.Length > 0)) || (showLabelAsValue || strDataPointLabel.Length > 0))
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                string strLabel;
                // With no label text, the chosen Y value is formatted. labelYValueIndex -1 means
                // "use yValueIndex". Either index must be inside point.YValues.
                if (strDataPointLabel.Length == 0)
                {
                    strLabel = LabelFormatter.FormatValue(chart, point, point.YValues[labelYValueIndex == -1 ? yValueIndex : labelYValueIndex], point.LabelFormat, ser.YValueType, ChartElementType.DataPoint);
                }
                else
                {
                    // Label text that is set has its keywords replaced with point values, without
                    // requesting the label event.
                    strLabel = ReplaceKeywords(point, strDataPointLabel, false);
                }
                // Marker and text sizes are turned into relative units, so all offsets below are
                // in relative chart coordinates.
                SizeF relSymSize = graph.GetRelativeSize(new SizeF(markerSize, markerSize));
                StringFormat measureStringFormat = new StringFormat(StringFormat.GenericTypographic);
                // Text is measured with the typographic format, which leaves out GDI+ padding. The
                // 1000 by 1000 box keeps the text from wrapping in normal cases.
                SizeF labelStringPriorSize = graph.GetRelativeSize(graph.MeasureString(strLabel, point.Font, new SizeF(1000f, 1000f), measureStringFormat));
                SizeF symbOffset = graph.GetRelativeSize(graph.MeasureString(StringLookup.Resolve("ᓀ"), point.Font, new SizeF(1000f, 1000f), measureStringFormat));
                measureStringFormat.Dispose();
                measureStringFormat = null;
                SizeF labelStringSize = new SizeF(labelStringPriorSize.Width, labelStringPriorSize.Height);
                // This is the average width of one character, which is used as a padding unit. For
                // example, a label 40 units wide with 8 characters gives 5.
                float labelSpaceSize = labelStringSize.Width / (float)strLabel.Length;
                // Half the height of a single sample glyph is added as vertical padding, and one
                // character width is added horizontally.
                labelStringSize.Height += symbOffset.Height / 2;
                labelStringSize.Width += labelSpaceSize;
                // The point's own custom attribute wins. The series attribute is used only when
                // the point's attribute is missing or empty.
                string strLabelAlignment = point[StringLookup.Resolve("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ")];
                if (strLabelAlignment == null || strLabelAlignment.Length == 0)
                {
                    strLabelAlignment = ser[StringLookup.Resolve("ᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎ")];
                }
                // With no attribute set, the label goes on top. The first compared value also maps
                // to Top.
                bool topAlign = true;
                LabelAlignment labbelAlign = LabelAlignment.Top;
                if (strLabelAlignment != null && strLabelAlignment.Length > 0)
                {
                    topAlign = false;
                    // Values are compared without regard to case, using the invariant culture. An
                    // unknown value throws ArgumentException and stops the label from drawing.
                    if (string.Compare(strLabelAlignment, StringLookup.Resolve("ᒪᓞᓝᓘ"), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        topAlign = true;
                    }
                    else if (string.Compare(strLabelAlignment, StringLookup.Resolve("ᒬᓎᓗᓝᓎᓛ"), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        labbelAlign = LabelAlignment.Center;
                    }
                    else if (string.Compare(strLabelAlignment, StringLookup.Resolve("ᒫᓘᓝᓝᓘᓖ"), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        labbelAlign = LabelAlignment.Bottom;
                    }
                    else if (string.Compare(strLabelAlignment, StringLookup.Resolve("ᒽᓘᓙᒵᓎᓏᓝ"), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        labbelAlign = LabelAlignment.TopLeft;
                    }
                    else if (string.Compare(strLabelAlignment, StringLookup.Resolve("ᒽᓘᓙᒻᓒᓐᓑᓝ"), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        labbelAlign = LabelAlignment.TopRight;
                    }
                    else if (string.Compare(strLabelAlignment, StringLookup.Resolve("ᒫᓘᓝᓝᓘᓖᒵᓎᓏᓝ"), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        labbelAlign = LabelAlignment.BottomLeft;
                    }
                    else if (string.Compare(strLabelAlignment, StringLookup.Resolve("ᒫᓘᓝᓝᓘᓖᒻᓒᓐᓑᓝ"), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        labbelAlign = LabelAlignment.BottomRight;
                    }
                    else if (string.Compare(strLabelAlignment, StringLookup.Resolve("ᒵᓎᓏᓝ"), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        labbelAlign = LabelAlignment.Left;
                    }
                    else if (string.Compare(strLabelAlignment, StringLookup.Resolve("ᒻᓒᓐᓑᓝ"), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        labbelAlign = LabelAlignment.Right;
                    }
                    else if (string.Compare(strLabelAlignment, StringLookup.Resolve("ᒽᓘᓙ"), true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        labbelAlign = LabelAlignment.Top;
                    }
                    else
                    {
                        throw new ArgumentException(StringLookup.Resolve("ᒲᓗᓟᓊᓕᓒᓍᒉᓟᓊᓕᓞᓎᒉᓏᓘᓛᒉᓝᓑᓎᒉᒵᓊᓋᓎᓕᒼᓝᓢᓕᓎᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒣᒉ") + strLabelAlignment);
                    }
                }
                if (topAlign)
                {
                    labbelAlign = LabelAlignment.Top;
                }

                // The label starts at the marker centre and is then moved away from the marker for
                // the chosen alignment.
                PointF relativeLblPos = new PointF(markerPosition.X, markerPosition.Y);
                switch (labbelAlign)
                {
                    case LabelAlignment.Center:
                        {
                            format.Alignment = StringAlignment.Center;
                            break;
                        }
                    case LabelAlignment.Top:
                        {
                            format.Alignment = StringAlignment.Center;
                            // The label moves by the marker height divided by 1.75, then by half
                            // the label height. For example, a marker 4 high and a label 6 high
                            // move it up 4/1.75 + 3, about 5.29.
                            relativeLblPos.Y -= relSymSize.Height / 1.75f;
                            relativeLblPos.Y -= labelStringSize.Height / 2f;
                            break;
                        }
                    case LabelAlignment.Bottom:
                        {
                            format.Alignment = StringAlignment.Center;
                            relativeLblPos.Y += relSymSize.Height / 1.75f;
                            relativeLblPos.Y += labelStringSize.Height / 2f;
                            break;
                        }
                    case LabelAlignment.Left:
                        {
                            format.Alignment = StringAlignment.Far;
                            // Side offsets also use the marker height, not its width, plus half a
                            // character width. Far alignment puts the text's right edge at this
                            // point.
                            relativeLblPos.X -= (relSymSize.Height / 1.75f) + (labelSpaceSize / 2f);
                            break;
                        }
                    case LabelAlignment.TopLeft:
                        {
                            format.Alignment = StringAlignment.Far;
                            relativeLblPos.X -= (relSymSize.Height / 1.75f) + (labelSpaceSize / 2f);
                            relativeLblPos.Y -= relSymSize.Height / 1.75f;
                            relativeLblPos.Y -= labelStringSize.Height / 2f;
                            break;
                        }
                    case LabelAlignment.BottomLeft:
                        {
                            format.Alignment = StringAlignment.Far;
                            relativeLblPos.X -= (relSymSize.Height / 1.75f) + (labelSpaceSize / 2f);
                            relativeLblPos.Y += relSymSize.Height / 1.75f;
                            relativeLblPos.Y += labelStringSize.Height / 2f;
                            break;
                        }
                    // Right alignments keep the Near alignment set at the start, so the text
                    // begins at the offset point.
                    case LabelAlignment.Right:
                        {
                            relativeLblPos.X += (relSymSize.Height / 1.75f) + (labelSpaceSize / 2f);
                            break;
                        }
                    case LabelAlignment.TopRight:
                        {
                            relativeLblPos.X += (relSymSize.Height / 1.75f) + (labelSpaceSize / 2f);
                            relativeLblPos.Y -= relSymSize.Height / 1.75f;
                            relativeLblPos.Y -= labelStringSize.Height / 2f;
                            break;
                        }
                    case LabelAlignment.BottomRight:
                        {
                            relativeLblPos.X += (relSymSize.Height / 1.75f) + (labelSpaceSize / 2f);
                            relativeLblPos.Y += relSymSize.Height / 1.75f;
                            relativeLblPos.Y += labelStringSize.Height / 2f;
                            break;
                        }
                }
                // Apply Label angle 
                int labelAngle = point.FontAngle;

                // Apply manual string alignment for angled labels
                if (strLabel.Trim().Length != 0)
                {
                    // At exactly plus or minus 90 degrees the text runs vertically, so the
                    // alignment is re-chosen, and for Top and Bottom the half-height vertical
                    // shift is taken back.
                    if (labelAngle == 90 || labelAngle == -90)
                    {
                        switch (labbelAlign)
                        {
                            case LabelAlignment.Top:
                                {
                                    format.Alignment = StringAlignment.Near;
                                    relativeLblPos.Y += labelStringSize.Height / 2f;
                                    break;
                                }
                            case LabelAlignment.Bottom:
                                {
                                    format.Alignment = StringAlignment.Far;
                                    relativeLblPos.Y -= labelStringSize.Height / 2f;
                                    break;
                                }
                            case LabelAlignment.Right:
                                {
                                    format.Alignment = StringAlignment.Center;
                                    format.LineAlignment = StringAlignment.Near;
                                    break;
                                }
                            case LabelAlignment.Left:
                                {
                                    format.Alignment = StringAlignment.Center;
                                    format.LineAlignment = StringAlignment.Center;
                                    break;
                                }
                            case LabelAlignment.TopLeft:
                                {
                                    format.Alignment = StringAlignment.Near;
                                    break;
                                }
                            case LabelAlignment.BottomRight:
                                {
                                    format.Alignment = StringAlignment.Far;
                                    break;
                                }
                        }
                    }
                    // A position of exactly (0, 0) is treated as empty, and no label is drawn
                    // there.
                    if (!relativeLblPos.IsEmpty)
                    {
                        RectangleF labelRelativePosition = RectangleF.Empty;
                        // The background height becomes the measured height plus half a glyph,
                        // minus 1/2 and plus 1/8 of the measured height. For a measured height of
                        // 8 and a glyph of 8: 12 - 4 + 1 = 9.
                        labelStringSize.Height -= labelStringPriorSize.Height / 2f;
                        labelStringSize.Height += labelStringPriorSize.Height / 8f;
                        labelRelativePosition = GetLabelRect(graph, relativeLblPos, labelStringSize, format, true);
                        switch (labbelAlign)
                        {
                            // The background is moved half a character toward the marker, which
                            // undoes part of the side offset used for the text.
                            case LabelAlignment.Left:
                                {
                                    labelRelativePosition.X += labelSpaceSize / 2f;
                                    break;
                                }
                            case LabelAlignment.TopLeft:
                                {
                                    labelRelativePosition.X += labelSpaceSize / 2f;
                                    break;
                                }
                            case LabelAlignment.BottomLeft:
                                {
                                    labelRelativePosition.X += labelSpaceSize / 2f;
                                    break;
                                }
                            case LabelAlignment.Right:
                                {
                                    labelRelativePosition.X -= labelSpaceSize / 2f;
                                    break;
                                }
                            case LabelAlignment.TopRight:
                                {
                                    labelRelativePosition.X -= labelSpaceSize / 2f;
                                    break;
                                }
                            case LabelAlignment.BottomRight:
                                {
                                    labelRelativePosition.X -= labelSpaceSize / 2f;
                                    break;
                                }
                        }
                        // The brush is created for each label and disposed after drawing. The
                        // drawing routine must not keep it.
                        using (SolidBrush fontColorBrush = new SolidBrush(point.FontColor))
                        {
                            DrawPointLabelStringRel(graph, common, strLabel, point.Font, fontColorBrush, relativeLblPos, format, labelAngle, labelRelativePosition, point.LabelBackColor, point.LabelBorderColor, point.LabelBorderWidth, point.LabelBorderStyle,
                                ser, point, pointIndex);
                        }
                    }
                }
                // The format is disposed on every path that entered the block, including when no
                // label was drawn.
                format.Dispose();
                format = null;
            }
        }

        /// <summary>
        /// Calculates the rectangle for the label.
        /// The point sent in will be the center point if called using 
        /// a middle format or the left center of the rectangle if format far or near.
        /// </summary>
        /// <param name="graph">A reference to ChartGraphics.</param>
        /// <param name="pnt">The location for the label.</param>
        /// <param name="size">The label text size.</param>
        /// <param name="format">The format used to draw the label.</param>
        /// <param name="useRelative">True if the method should consider using the relative size, false will result in a normal size calculation.</param>
        /// <returns>A RectangleF object that specifies where the text will draw.</returns>
        internal static RectangleF GetLabelRect(ChartGraphics graph, PointF pnt, SizeF size, StringFormat format, bool useRelative)
        {
            RectangleF labelPosition = RectangleF.Empty;
            labelPosition.Width = size.Width;
            labelPosition.Height = size.Height;

            SizeF relativeSize = SizeF.Empty;


            // Without graph, the relative size stays empty, and none of the pixel padding or the
            // lift is applied.
            if (graph != null)
            {
                relativeSize = graph.GetRelativeSize(new SizeF(1, 1));
            }

            // X depends on the horizontal alignment. Far puts the point on the right edge, Near on
            // the left edge, Center in the middle.
            if (format.Alignment == StringAlignment.Far)
            {
                labelPosition.X = pnt.X - size.Width;
                // In relative mode 4 device pixels of padding are added, converted to relative
                // units. For Far they are all added on the left.
                if (useRelative && !relativeSize.IsEmpty)
                {
                    labelPosition.X = labelPosition.X - (4.0F * relativeSize.Width);
                    labelPosition.Width = labelPosition.Width + (4.0F * relativeSize.Width);
                }
            }
            else if (format.Alignment == StringAlignment.Near)
            {
                labelPosition.X = pnt.X;
                if (useRelative && !relativeSize.IsEmpty)
                {
                    labelPosition.Width = labelPosition.Width + (4.0F * relativeSize.Width);
                }
            }
            else if (format.Alignment == StringAlignment.Center)
            {
                labelPosition.X = pnt.X - (size.Width / 2f);
                if (useRelative && !relativeSize.IsEmpty)
                {
                    // Center splits the 4-pixel padding as 2 pixels on each side. For example,
                    // with 1 pixel = 0.1 units, a width of 10 at X = 50 gives X = 44.8 and width
                    // 10.4.
                    labelPosition.X = labelPosition.X - (2.0F * relativeSize.Width);
                    labelPosition.Width = labelPosition.Width + (4.0F * relativeSize.Width);
                }
            }

            if (format.LineAlignment == StringAlignment.Far)
            {
                labelPosition.Y = pnt.Y - size.Height;
            }
            else if (format.LineAlignment == StringAlignment.Near)
            {
                labelPosition.Y = pnt.Y;
            }
            else if (format.LineAlignment == StringAlignment.Center)
            {
                labelPosition.Y = pnt.Y - (size.Height / 2f);
            }

            // The rectangle is lifted by one device pixel in relative units. This also happens
            // when useRelative is false, but only while graph is not null.
            labelPosition.Y -= 1 * relativeSize.Height;

            return labelPosition;
        }
    }
}
