/*
 * Supplies the chart library's display strings from the application's resource store instead of
 * the library's own text. The single class overrides the localizer's lookup hook. The library
 * passes in a ChartStringId, the switch picks one fixed resource key for it, and whatever
 * ResourceService.GetString returns is handed straight back. Ids without a case go to the base
 * localizer and keep the library's text. No fields or caches exist, so each call is an independent
 * lookup and calls can come in any order.
 */
using System.Text;
using DevExpress.XtraCharts.Localization;
using Framework.Kernel;
namespace DevExpress.Localization
{
    /// <summary>
    /// Derives from ChartLocalizer so the override below replaces how string ids are turned into
    /// text. Only GetLocalizedString is overridden here, so every other base member keeps its
    /// inherited behaviour. The class declares no fields or constructor, so one instance carries no
    /// state from one lookup into the next.
    /// </summary>
    public class DxperienceXtraChartsLocalization : ChartLocalizer
    {
        /// <summary>
        /// Returns the display text for one chart string id. Every key follows the pattern
        /// "IxmeTor.Print.DevExpress.XtraCharts.&lt;id name&gt;.Text". For example,
        /// ChartStringId.MenuItemAdd maps to
        /// "IxmeTor.Print.DevExpress.XtraCharts.MenuItemAdd.Text". The keys are literal strings,
        /// so renaming or adding an entry in the resource store must match these literals exactly.
        /// What comes back for a key with no stored entry is decided by ResourceService, not here.
        /// </summary>
        public override string GetLocalizedString(ChartStringId id)
        {
            // The switch does no computation. Each case maps one enum value to one literal key and
            // returns at once, so there is no fall-through and the order of the cases has no
            // effect on the result. C# rejects two case labels with the same value at compile
            // time, so one id cannot end up mapped to two different keys.
            switch (id)
            {
                // Each key is written out in full rather than built from id.ToString(). A typo in
                // one literal therefore affects only that one id, and the other lookups are
                // untouched. The X and Y default titles are separate entries, so they can be
                // worded differently.
                case ChartStringId.AxisXDefaultTitle:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.AxisXDefaultTitle.Text");

                case ChartStringId.AxisYDefaultTitle:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.AxisYDefaultTitle.Text");

                // DefaultMinValue and DefaultMaxValue are separate keys, so changing one stored
                // entry leaves the other as it was. The call passes no culture argument, so the
                // language of both results is chosen inside ResourceService, not by anything in
                // this method.
                case ChartStringId.DefaultMinValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.DefaultMinValue.Text");

                case ChartStringId.DefaultMaxValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.DefaultMaxValue.Text");

                // The six menu ids, Insert, Add, Delete, Clear, MoveUp and MoveDown, each get
                // their own key and share no text with one another. Renaming one menu entry means
                // editing exactly one stored resource. A menu id left out of this run would drop
                // to the default branch and show the library's wording.
                case ChartStringId.MenuItemInsert:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MenuItemInsert.Text");

                case ChartStringId.MenuItemAdd:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MenuItemAdd.Text");

                case ChartStringId.MenuItemDelete:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MenuItemDelete.Text");

                case ChartStringId.MenuItemClear:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MenuItemClear.Text");

                case ChartStringId.MenuItemMoveUp:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MenuItemMoveUp.Text");

                case ChartStringId.MenuItemMoveDown:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MenuItemMoveDown.Text");

                // In these two segments the digit sits right after Msg, exactly as in the enum
                // member names. The stored entries must therefore keep Msg3D and Msg2D with the
                // digit in that place for these tooltip texts to be found.
                case ChartStringId.Msg3DRotationToolTip:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.Msg3DRotationToolTip.Text");

                case ChartStringId.Msg2DScrollingToolTip:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.Msg2DScrollingToolTip.Text");

                // The longest run of cases begins here, for ids whose names start with Msg. Each
                // still goes through the same single GetString call, so a message comes back
                // exactly as stored. This method adds no arguments, prefixes or formatting, so any
                // placeholder inside a stored message is returned unfilled.
                case ChartStringId.MsgAddExistingPaletteError:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgAddExistingPaletteError.Text");

                // The argument deserialization and serialization ids are two separate keys, so
                // each direction has its own stored message and neither falls back to the other.
                case ChartStringId.MsgArgumentDeserializationError:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgArgumentDeserializationError.Text");

                case ChartStringId.MsgArgumentSerializationError:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgArgumentSerializationError.Text");

                case ChartStringId.MsgChildSeriesPointNotExist:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgChildSeriesPointNotExist.Text");

                // MsgDataSnapshot here and VerbDataSnapshot further down have different key
                // segments. They are two stored entries, even though both names end in
                // DataSnapshot.
                case ChartStringId.MsgDataSnapshot:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgDataSnapshot.Text");

                case ChartStringId.MsgDesignTimeOnlySetting:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgDesignTimeOnlySetting.Text");

                case ChartStringId.MsgEmptyArgument:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgEmptyArgument.Text");

                case ChartStringId.MsgEmptyArrayOfValues:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgEmptyArrayOfValues.Text");

                case ChartStringId.MsgEquallySpacedItemsNotUsable:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgEquallySpacedItemsNotUsable.Text");

                // The four MsgIncompatible ids each resolve to their own key: argument data
                // member, point type, value data member and value scale type. They sit just before
                // the MsgIncorrect run.
                case ChartStringId.MsgIncompatibleArgumentDataMember:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncompatibleArgumentDataMember.Text");

                case ChartStringId.MsgIncompatiblePointType:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncompatiblePointType.Text");

                case ChartStringId.MsgIncompatibleValueDataMember:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncompatibleValueDataMember.Text");

                case ChartStringId.MsgIncompatibleValueScaleType:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncompatibleValueScaleType.Text");

                // From MsgIncorrectArrowHeight to MsgIncorrectValueDataMemberCount, the cases run
                // in alphabetical order of their member names. The switch does not rely on that
                // order, but keeping it makes it quick to check whether an id already has a case
                // before adding one.
                case ChartStringId.MsgIncorrectArrowHeight:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectArrowHeight.Text");

                case ChartStringId.MsgIncorrectArrowWidth:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectArrowWidth.Text");

                case ChartStringId.MsgIncorrectAxisRange:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectAxisRange.Text");

                // The max and min value variants each have their own key, next to the general
                // MsgIncorrectAxisRange above. These are three independent entries, so the general
                // text is not reused for the max or min case.
                case ChartStringId.MsgIncorrectAxisRangeMaxValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectAxisRangeMaxValue.Text");

                case ChartStringId.MsgIncorrectAxisRangeMinValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectAxisRangeMinValue.Text");

                case ChartStringId.MsgIncorrectAxisThickness:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectAxisThickness.Text");

                case ChartStringId.MsgIncorrectBarDepth:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectBarDepth.Text");

                case ChartStringId.MsgIncorrectBarDistance:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectBarDistance.Text");

                // Ids ending in Fixed map to keys with Fixed in the segment. Where a plain name
                // also exists, as with MsgIncorrectBarDistance here and MsgIncorrectSeriesDistance
                // further down, the two need separate stored entries even if their wording is
                // meant to match.
                case ChartStringId.MsgIncorrectBarDistanceFixed:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectBarDistanceFixed.Text");

                case ChartStringId.MsgIncorrectBarWidth:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectBarWidth.Text");

                case ChartStringId.MsgIncorrectBorderThickness:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectBorderThickness.Text");

                case ChartStringId.MsgIncorrectChartTitleIndent:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectChartTitleIndent.Text");

                case ChartStringId.MsgIncorrectChildSeriesPointID:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectChildSeriesPointID.Text");

                case ChartStringId.MsgIncorrectChildSeriesPointOwner:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectChildSeriesPointOwner.Text");

                case ChartStringId.MsgIncorrectConstantLineAxisValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectConstantLineAxisValue.Text");

                case ChartStringId.MsgIncorrectCustomAxisLabelAxisValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectCustomAxisLabelAxisValue.Text");

                case ChartStringId.MsgIncorrectDashStyle:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectDashStyle.Text");

                case ChartStringId.MsgIncorrectDataAdapter:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectDataAdapter.Text");

                case ChartStringId.MsgIncorrectDataMember:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectDataMember.Text");

                case ChartStringId.MsgIncorrectFont:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectFont.Text");

                case ChartStringId.MsgIncorrectGridSpacing:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectGridSpacing.Text");

                case ChartStringId.MsgIncorrectImageBounds:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectImageBounds.Text");

                case ChartStringId.MsgIncorrectImageFormat:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectImageFormat.Text");

                case ChartStringId.MsgIncorrectLabelAngle:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectLabelAngle.Text");

                case ChartStringId.MsgIncorrectLegendMarkerSize:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectLegendMarkerSize.Text");

                // Horizontal and vertical legend spacing are two ids with two keys. No shared
                // entry covers both directions, so each needs its own stored text.
                case ChartStringId.MsgIncorrectLegendSpacingHorizontal:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectLegendSpacingHorizontal.Text");

                case ChartStringId.MsgIncorrectLegendSpacingVertical:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectLegendSpacingVertical.Text");

                case ChartStringId.MsgIncorrectLineSeriesViewThickness:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectLineSeriesViewThickness.Text");

                case ChartStringId.MsgIncorrectLineThickness:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectLineThickness.Text");

                case ChartStringId.MsgIncorrectLineWidth:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectLineWidth.Text");

                case ChartStringId.MsgIncorrectMarkerSize:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectMarkerSize.Text");

                case ChartStringId.MsgIncorrectMarkerStarPointCount:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectMarkerStarPointCount.Text");

                case ChartStringId.MsgIncorrectMinorCount:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectMinorCount.Text");

                case ChartStringId.MsgIncorrectNumericPrecision:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectNumericPrecision.Text");

                case ChartStringId.MsgIncorrectPadding:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectPadding.Text");

                case ChartStringId.MsgIncorrectParentSeriesPointOwner:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectParentSeriesPointOwner.Text");

                case ChartStringId.MsgIncorrectPercentPrecision:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectPercentPrecision.Text");

                case ChartStringId.MsgIncorrectPercentValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectPercentValue.Text");

                case ChartStringId.MsgIncorrectPerspectiveAngle:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectPerspectiveAngle.Text");

                case ChartStringId.MsgIncorrectPieDepth:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectPieDepth.Text");

                case ChartStringId.MsgIncorrectPieSeriesLabelColumnIndent:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectPieSeriesLabelColumnIndent.Text");

                case ChartStringId.MsgIncorrectPlaneDepthFixed:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectPlaneDepthFixed.Text");

                case ChartStringId.MsgIncorrectRangeBarSeriesLabelIndent:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectRangeBarSeriesLabelIndent.Text");

                case ChartStringId.MsgIncorrectReductionColorValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectReductionColorValue.Text");

                case ChartStringId.MsgIncorrectScrollBarThickness:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectScrollBarThickness.Text");

                case ChartStringId.MsgIncorrectSeriesDistance:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectSeriesDistance.Text");

                case ChartStringId.MsgIncorrectSeriesDistanceFixed:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectSeriesDistanceFixed.Text");

                case ChartStringId.MsgIncorrectSeriesIndentFixed:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectSeriesIndentFixed.Text");

                case ChartStringId.MsgIncorrectSeriesLabelLineLength:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectSeriesLabelLineLength.Text");

                case ChartStringId.MsgIncorrectSeriesOfParentAndChildPoints:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectSeriesOfParentAndChildPoints.Text");

                // Axis X and axis Y variants come in pairs within the Msg ids:
                // MsgIncorrectSeriesViewAxisX and Y here, then the NonExistent and Null pairs
                // further down. Each side of every pair is its own key, so all six need entries,
                // and a missing Y entry does not borrow the X text.
                case ChartStringId.MsgIncorrectSeriesViewAxisX:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectSeriesViewAxisX.Text");

                case ChartStringId.MsgIncorrectSeriesViewAxisY:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectSeriesViewAxisY.Text");

                case ChartStringId.MsgIncorrectShadowSize:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectShadowSize.Text");

                case ChartStringId.MsgIncorrectSimpleDiagramDimension:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectSimpleDiagramDimension.Text");

                case ChartStringId.MsgIncorrectStockLevelLineLengthValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectStockLevelLineLengthValue.Text");

                case ChartStringId.MsgIncorrectStripConstructorParameters:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectStripConstructorParameters.Text");

                case ChartStringId.MsgIncorrectStripLimitAxisValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectStripLimitAxisValue.Text");

                case ChartStringId.MsgIncorrectStripMaxLimit:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectStripMaxLimit.Text");

                case ChartStringId.MsgIncorrectStripMinLimit:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectStripMinLimit.Text");

                case ChartStringId.MsgIncorrectTaskLinkMinIndent:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectTaskLinkMinIndent.Text");

                // The four tickmark ids combine length or thickness with plain or Minor, giving
                // four keys. The plain-tick entries are stored under the names without Minor, such
                // as MsgIncorrectTickmarkLength and MsgIncorrectTickmarkThickness.
                case ChartStringId.MsgIncorrectTickmarkLength:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectTickmarkLength.Text");

                case ChartStringId.MsgIncorrectTickmarkMinorLength:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectTickmarkMinorLength.Text");

                case ChartStringId.MsgIncorrectTickmarkMinorThickness:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectTickmarkMinorThickness.Text");

                case ChartStringId.MsgIncorrectTickmarkThickness:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectTickmarkThickness.Text");

                case ChartStringId.MsgIncorrectTransformationMatrix:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectTransformationMatrix.Text");

                // MsgIncorrectUseImageProperty and MsgIncorrectUseImageUrlProperty differ only by
                // Url in the middle of the segment. They resolve to two entries, so editing one
                // message leaves the other untouched.
                case ChartStringId.MsgIncorrectUseImageProperty:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectUseImageProperty.Text");

                case ChartStringId.MsgIncorrectUseImageUrlProperty:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectUseImageUrlProperty.Text");

                case ChartStringId.MsgIncorrectValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectValue.Text");

                case ChartStringId.MsgIncorrectValueDataMemberCount:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgIncorrectValueDataMemberCount.Text");

                // From MsgInternalFile to MsgSeriesViewNotSupportRelations, the remaining Msg
                // cases also run in alphabetical order of their member names. The same
                // single-lookup rule applies to each of them.
                case ChartStringId.MsgInternalFile:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgInternalFile.Text");

                case ChartStringId.MsgInternalPropertyChangeError:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgInternalPropertyChangeError.Text");

                case ChartStringId.MsgInvalidColorEachValue:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgInvalidColorEachValue.Text");

                case ChartStringId.MsgInvalidDataSource:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgInvalidDataSource.Text");

                case ChartStringId.MsgInvalidFilterCondition:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgInvalidFilterCondition.Text");

                case ChartStringId.MsgInvalidPaletteName:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgInvalidPaletteName.Text");

                case ChartStringId.MsgInvalidScaleType:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgInvalidScaleType.Text");

                case ChartStringId.MsgInvalidSortingKey:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgInvalidSortingKey.Text");

                case ChartStringId.MsgInvalidZeroAxisAlignment:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgInvalidZeroAxisAlignment.Text");

                case ChartStringId.MsgItemNotInCollection:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgItemNotInCollection.Text");

                case ChartStringId.MsgLabelSettingRuntimeError:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgLabelSettingRuntimeError.Text");

                case ChartStringId.MsgMinMaxDifferentTypes:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgMinMaxDifferentTypes.Text");

                case ChartStringId.MsgModifyDefaultPaletteError:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgModifyDefaultPaletteError.Text");

                case ChartStringId.MsgNonExistentSeriesViewAxisX:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgNonExistentSeriesViewAxisX.Text");

                case ChartStringId.MsgNonExistentSeriesViewAxisY:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgNonExistentSeriesViewAxisY.Text");

                case ChartStringId.MsgNullSeriesViewAxisX:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgNullSeriesViewAxisX.Text");

                case ChartStringId.MsgNullSeriesViewAxisY:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgNullSeriesViewAxisY.Text");

                // The three MsgPalette ids are separate from MsgInvalidPaletteName,
                // MsgAddExistingPaletteError and MsgModifyDefaultPaletteError above. Each of those
                // has its own key as well, so no palette message shares stored text with another.
                case ChartStringId.MsgPaletteDoubleClickToEdit:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgPaletteDoubleClickToEdit.Text");

                case ChartStringId.MsgPaletteEditingIsntAllowed:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgPaletteEditingIsntAllowed.Text");

                case ChartStringId.MsgPaletteNotFound:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgPaletteNotFound.Text");

                case ChartStringId.MsgPointOptionsSettingRuntimeError:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgPointOptionsSettingRuntimeError.Text");

                // MsgRelationChildPointIDNotUnique and MsgSeriesPointIDNotUnique below both end in
                // IDNotUnique but are separate keys, so their texts can differ.
                case ChartStringId.MsgRelationChildPointIDNotUnique:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgRelationChildPointIDNotUnique.Text");

                case ChartStringId.MsgSelfRelatedSeriesPoint:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgSelfRelatedSeriesPoint.Text");

                case ChartStringId.MsgSeriesPointIDNotUnique:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgSeriesPointIDNotUnique.Text");

                case ChartStringId.MsgSeriesPointRelationAlreadyExists:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgSeriesPointRelationAlreadyExists.Text");

                case ChartStringId.MsgSeriesViewDoesNotExist:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgSeriesViewDoesNotExist.Text");

                case ChartStringId.MsgSeriesViewNotSupportRelations:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.MsgSeriesViewNotSupportRelations.Text");

                // The Verb ids come in pairs: a name, then the same name plus Description. There
                // are seven such verbs: About, Populate, ClearDataSource, DataSnapshot, Series,
                // EditPalettes and Wizard. Each half of a pair is its own key, so a new verb pair
                // needs two cases and two stored entries, and a half without a case gets the base
                // localizer's text.
                case ChartStringId.VerbAbout:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbAbout.Text");

                case ChartStringId.VerbAboutDescription:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbAboutDescription.Text");

                case ChartStringId.VerbPopulate:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbPopulate.Text");

                case ChartStringId.VerbPopulateDescription:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbPopulateDescription.Text");

                case ChartStringId.VerbClearDataSource:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbClearDataSource.Text");

                case ChartStringId.VerbClearDataSourceDescription:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbClearDataSourceDescription.Text");

                case ChartStringId.VerbDataSnapshot:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbDataSnapshot.Text");

                case ChartStringId.VerbDataSnapshotDescription:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbDataSnapshotDescription.Text");

                case ChartStringId.VerbSeries:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbSeries.Text");

                case ChartStringId.VerbSeriesDescription:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbSeriesDescription.Text");

                case ChartStringId.VerbEditPalettes:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbEditPalettes.Text");

                case ChartStringId.VerbEditPalettesDescription:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbEditPalettesDescription.Text");

                case ChartStringId.VerbWizard:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbWizard.Text");

                case ChartStringId.VerbWizardDescription:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.VerbWizardDescription.Text");

                // The Trn ids follow, each with the same one-call lookup. TrnChartWizard comes
                // first, then the ids ending in Deleted, then those ending in Changed.
                case ChartStringId.TrnChartWizard:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnChartWizard.Text");

                case ChartStringId.TrnSeriesDeleted:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnSeriesDeleted.Text");

                case ChartStringId.TrnChartTitleDeleted:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnChartTitleDeleted.Text");

                case ChartStringId.TrnConstantLineDeleted:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnConstantLineDeleted.Text");

                // The two Deleted axis ids spell their key segments Secondry, while the two
                // Changed axis ids further down use Secondary. Each key copies its own enum member
                // name, so the stored entries must carry both spellings exactly as written here.
                case ChartStringId.TrnSecondryAxisXDeleted:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnSecondryAxisXDeleted.Text");

                case ChartStringId.TrnSecondryAxisYDeleted:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnSecondryAxisYDeleted.Text");

                case ChartStringId.TrnSeriesChanged:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnSeriesChanged.Text");

                case ChartStringId.TrnChartTitlesChanged:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnChartTitlesChanged.Text");

                case ChartStringId.TrnValueDataMembersChanged:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnValueDataMembersChanged.Text");

                case ChartStringId.TrnDataFiltersChanged:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnDataFiltersChanged.Text");

                case ChartStringId.TrnPalettesChanged:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnPalettesChanged.Text");

                case ChartStringId.TrnConstantLinesChanged:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnConstantLinesChanged.Text");

                case ChartStringId.TrnStripsChanged:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnStripsChanged.Text");

                case ChartStringId.TrnCustomAxisLabelChanged:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnCustomAxisLabelChanged.Text");

                case ChartStringId.TrnSecondaryAxesXChanged:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnSecondaryAxesXChanged.Text");

                case ChartStringId.TrnSecondaryAxesYChanged:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.TrnSecondaryAxesYChanged.Text");

                // SeriesPrefix and PalettePrefix return only the stored prefix text. Nothing is
                // appended to it in this method.
                case ChartStringId.SeriesPrefix:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SeriesPrefix.Text");

                case ChartStringId.PalettePrefix:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.PalettePrefix.Text");

                // The six data member ids, ArgumentMember, ValueMember, LowValueMember,
                // HighValueMember, CloseValueMember and OpenValueMember, each map to a key of the
                // same name. This method only returns their text and reads no data through them.
                case ChartStringId.ArgumentMember:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.ArgumentMember.Text");

                case ChartStringId.ValueMember:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.ValueMember.Text");

                case ChartStringId.LowValueMember:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.LowValueMember.Text");

                case ChartStringId.HighValueMember:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.HighValueMember.Text");

                case ChartStringId.CloseValueMember:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.CloseValueMember.Text");

                case ChartStringId.OpenValueMember:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.OpenValueMember.Text");

                case ChartStringId.DefaultDataFilterName:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.DefaultDataFilterName.Text");

                case ChartStringId.DefaultChartTitle:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.DefaultChartTitle.Text");

                // The Wiz ids follow. The label position ids, two for bars (Top, Center) and three
                // for pies (Inside, Outside, TwoColumns), are separate keys per position, so a
                // position text stored for one chart type is not reused by the other.
                case ChartStringId.WizNoSuitableData:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizNoSuitableData.Text");

                case ChartStringId.WizNullDataSourceConfirmation:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizNullDataSourceConfirmation.Text");

                case ChartStringId.WizSeriesLabelDefaultText:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizSeriesLabelDefaultText.Text");

                case ChartStringId.WizAddProjectDataSource:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizAddProjectDataSource.Text");

                case ChartStringId.WizBoundSeries:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizBoundSeries.Text");

                case ChartStringId.WizBarSeriesLabelPositionTop:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizBarSeriesLabelPositionTop.Text");

                case ChartStringId.WizBarSeriesLabelPositionCenter:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizBarSeriesLabelPositionCenter.Text");

                case ChartStringId.WizPieSeriesLabelPositionInside:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizPieSeriesLabelPositionInside.Text");

                case ChartStringId.WizPieSeriesLabelPositionOutside:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizPieSeriesLabelPositionOutside.Text");

                case ChartStringId.WizPieSeriesLabelPositionTwoColumns:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizPieSeriesLabelPositionTwoColumns.Text");

                case ChartStringId.WizCurrentAppearance:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.WizCurrentAppearance.Text");

                // The Svn ids map each view variant to its own key. The SideBySide, Stacked and
                // FullStacked forms of bar, and the plain, Stacked and FullStacked forms of area,
                // are all distinct entries.
                case ChartStringId.SvnSideBySideBar:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnSideBySideBar.Text");

                case ChartStringId.SvnStackedBar:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnStackedBar.Text");

                case ChartStringId.SvnFullStackedBar:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnFullStackedBar.Text");

                case ChartStringId.SvnPie:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnPie.Text");

                case ChartStringId.SvnPoint:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnPoint.Text");

                case ChartStringId.SvnLine:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnLine.Text");

                case ChartStringId.SvnStepLine:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnStepLine.Text");

                case ChartStringId.SvnArea:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnArea.Text");

                case ChartStringId.SvnStackedArea:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnStackedArea.Text");

                case ChartStringId.SvnFullStackedArea:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnFullStackedArea.Text");

                case ChartStringId.SvnStock:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnStock.Text");

                case ChartStringId.SvnCandleStick:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnCandleStick.Text");

                case ChartStringId.SvnSideBySideRangeBar:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnSideBySideRangeBar.Text");

                case ChartStringId.SvnOverlappedRangeBar:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnOverlappedRangeBar.Text");

                case ChartStringId.SvnSideBySideGantt:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnSideBySideGantt.Text");

                case ChartStringId.SvnOverlappedGantt:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnOverlappedGantt.Text");

                // ManhattanBar, Pie3D, Line3D and StepLine3D are separate from the flat SvnPie,
                // SvnLine and SvnStepLine cases above. Each of these names needs its own stored
                // entry.
                case ChartStringId.SvnManhattanBar:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnManhattanBar.Text");

                case ChartStringId.SvnPie3D:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnPie3D.Text");

                case ChartStringId.SvnLine3D:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnLine3D.Text");

                case ChartStringId.SvnStepLine3D:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.SvnStepLine3D.Text");

                case ChartStringId.PieIncorrectValuesText:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.PieIncorrectValuesText.Text");

                // PrimaryAxisXName and PrimaryAxisYName are two more keys, unrelated to the
                // AxisXDefaultTitle and AxisYDefaultTitle entries at the top. Changing one set
                // does not change the other.
                case ChartStringId.PrimaryAxisXName:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.PrimaryAxisXName.Text");

                case ChartStringId.PrimaryAxisYName:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.PrimaryAxisYName.Text");

                case ChartStringId.IOCaption:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.IOCaption.Text");

                case ChartStringId.IODeleteAxis:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.IODeleteAxis.Text");

                // The three print size modes, None, Stretch and Zoom, each have a key. Any other
                // print mode id would take the default branch.
                case ChartStringId.PrintSizeModeNone:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.PrintSizeModeNone.Text");

                case ChartStringId.PrintSizeModeStretch:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.PrintSizeModeStretch.Text");

                case ChartStringId.PrintSizeModeZoom:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.PrintSizeModeZoom.Text");

                // IncompatibleSeriesHeader, IncompatibleSeriesMessage, IncompatibleSeriesView and
                // InvisibleSeriesView are independent entries. The header and message texts are
                // stored apart and can be edited on their own.
                case ChartStringId.IncompatibleSeriesHeader:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.IncompatibleSeriesHeader.Text");

                case ChartStringId.IncompatibleSeriesMessage:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.IncompatibleSeriesMessage.Text");

                case ChartStringId.IncompatibleSeriesView:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.IncompatibleSeriesView.Text");

                case ChartStringId.InvisibleSeriesView:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.InvisibleSeriesView.Text");

                // FontFormat is the last id mapped explicitly. Its stored text is returned as is,
                // with no formatting applied by this method.
                case ChartStringId.FontFormat:
                    return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraCharts.FontFormat.Text");

                // Any id without a case, including enum members not listed above, is passed
                // unchanged to the base localizer. It keeps the library's own text, and no key is
                // requested from ResourceService. A missing case shows up this way, as the
                // library's wording where a stored text was expected.
                default:
                    // Delegating to base instead of throwing means every ChartStringId value gets
                    // an answer. Even an integer cast to the enum outside its declared members
                    // yields whatever the base localizer returns for it.
                    return base.GetLocalizedString(id);
            }
        }
    }
}
