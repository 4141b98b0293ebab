/*
 * Declares local COM interop definitions for a small part of the Excel object model: two enums of
 * Excel constants and five interfaces whose members map to Excel's automation members by DispId.
 * The TypeIdentifier attributes mark each type as an embedded copy that the runtime treats as
 * equivalent to the matching Excel interop type, matched by GUID and full name, so Excel objects
 * can be cast to these interfaces. Optional object parameters are marshalled as VARIANTs, so
 * callers may leave them out. Range is reached through _Worksheet.Cells, and its EntireRow
 * property returns a further Range.
 */
namespace Microsoft.Office.Interop.Excel {
    using Microsoft.Office.Interop.Excel;
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    #pragma warning disable 1591
    
    /// <summary>
    /// The numbers are Excel's own constants and are passed over COM unchanged, so they must not be
    /// renumbered; several of them are negative.
    /// </summary>
    [TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlLineStyle")]
    public enum XlLineStyle {
        
        xlContinuous = 1,
        
        xlDash = -4115,
        
        xlDashDot = 4,
        
        xlDashDotDot = 5,
        
        xlDot = -4118,
        
        xlDouble = -4119,
        
        xlSlantDashDot = 13,
        
        xlLineStyleNone = -4142,
    }
    
    /// <summary>
    /// Values are handed to Excel as they stand, so each number must match the constant Excel
    /// expects.
    /// </summary>
    [TypeIdentifierAttribute("00020813-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Excel.XlSaveAsAccessMode")]
    public enum XlSaveAsAccessMode {
        
        xlExclusive = 3,
        
        xlNoChange = 1,
        
        xlShared = 2,
    }

    /// <summary>
    /// Declared IDispatch-only, so each member call is dispatched through IDispatch by its DispId
    /// rather than by its position in this interface.
    /// </summary>
    [ComImport()]
    [Guid("00020846-0000-0000-C000-000000000046")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Range : IEnumerable {
        
        /// <summary>
        /// DispId 0 is the default member, so range[row, column] reads or writes through Excel's
        /// default property; both indexes are optional VARIANTs, and the result is late-bound as
        /// dynamic.
        /// </summary>
        [IndexerName("_Default")]
        dynamic this[
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object RowIndex,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object ColumnIndex] {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            [DispId(0)]
            [param: In()]
            [param: Optional()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Returns another Range covering the whole rows of this range, marshalled as an interface
        /// pointer.
        /// </summary>
        Range EntireRow {
            [DispId(247)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
        }
        
        /// <summary>
        /// Typed as object because the height travels as a VARIANT in both directions; the setter
        /// takes the new height in the same form.
        /// </summary>
        object RowHeight {
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            [DispId(272)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            [DispId(272)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }

    /// <summary>
    /// Also dispatched only through IDispatch, so the DispIds on LineStyle and Weight are what
    /// select the Excel properties.
    /// </summary>
    [ComImport()]
    [Guid("00020855-0000-0000-C000-000000000046")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [DefaultMemberAttribute("_Default")]
    public interface Borders : IEnumerable {
        
        /// <summary>
        /// Set with an XlLineStyle value boxed as object, which is marshalled as a VARIANT.
        /// </summary>
        object LineStyle {
            [DispId(119)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [DispId(119)]
            [param: MarshalAs(UnmanagedType.Struct)]
            [param: In()]
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }
        
        /// <summary>
        /// Like LineStyle, the weight is exchanged as a VARIANT wrapped in object.
        /// </summary>
        object Weight {
            [DispId(120)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            get;
            [DispId(120)]
            [param: MarshalAs(UnmanagedType.Struct)]
            [param: In()]
            [MethodImplAttribute(MethodImplOptions.PreserveSig)]
            set;
        }
    }

    /// <summary>
    /// No InterfaceTypeAttribute is given, so the default of a dual interface applies to this
    /// declaration.
    /// </summary>
    [ComImport()]
    [Guid("000208D8-0000-0000-C000-000000000046")]
    [TypeIdentifierAttribute()]
    public interface _Worksheet {
        
        /// <summary>
        /// A Range spanning the sheet's cells; indexing it with row and column reaches a single
        /// cell.
        /// </summary>
        Microsoft.Office.Interop.Excel.Range Cells {
            [DispId(238)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Only Filename is required; every other argument is an optional VARIANT that the caller
        /// may omit.
        /// </summary>
        [DispId(1925)]
        void SaveAs(
                    [In()]
                    [MarshalAs(UnmanagedType.BStr)]
                    string Filename,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object FileFormat,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Password,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object WriteResPassword,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object ReadOnlyRecommended,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object CreateBackup,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object AddToMru,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object TextCodepage,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object TextVisualLayout,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Local);
    }

    [ComImport()]
    [Guid("000208DA-0000-0000-C000-000000000046")]
    [TypeIdentifierAttribute()]
    public interface _Workbook {
        
        /// <summary>
        /// LCIDConversion(3) makes the runtime pass the current locale ID as the fourth unmanaged
        /// argument, after the three declared ones.
        /// </summary>
        [LCIDConversionAttribute(3)]
        [DispId(277)]
        void Close(
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object SaveChanges,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Filename,
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object RouteWorkbook);
    }

    [ComImport()]
    [Guid("000208DB-0000-0000-C000-000000000046")]
    [TypeIdentifierAttribute()]
    [DefaultMemberAttribute("_Default")]
    public interface Workbooks : IEnumerable {

        /// <summary>
        /// LCIDConversion(1) inserts the locale ID right after Template; Template itself is
        /// optional, and the new Workbook is returned as an interface pointer.
        /// </summary>
        [DispId(181)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [LCIDConversionAttribute(1)]
        Microsoft.Office.Interop.Excel.Workbook Add(
                    [Optional()]
                    [In()]
                    [MarshalAs(UnmanagedType.Struct)]
                    object Template);
    }
}
