using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SecStorageComLib
{
	#region _ISecStorageEvents
	/// <summary>
	/// <para>Source interface of the events raised by the security storage COM server.</para>
	/// </summary>
	[ComImport, Guid("EC33E8D7-C7F1-4427-8F7E-4EF9D7DA9DAB"), TypeLibType((
		 System.Int16) (TypeLibTypeFlags.FDispatchable)), 
	 InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _ISecStorageEvents
	{

		/// <summary>
		/// DispIds are the contract with the native server, which raises each event by number, not
		/// by name. Renumbering, reusing or reordering them sends results to the wrong handler, so
		/// new events need fresh ids. PreserveSig with InternalCall leaves the runtime to build the
		/// call through IDispatch; there is no managed body.
		/// </summary>
		[DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnInit([In] System.Int32 status, [In] System.Int32 transactionId);

		/// <summary>
		/// This event shares the status and operation number layout of OnInit, yet it has its own
		/// id and needs its own handler.
		/// </summary>
		[DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnGeneratedAndInit([In] System.Int32 status, [In] System.Int32 transactionId);

		/// <summary>
		/// Login, logout and PIN change report only a status and carry no operation number, so a
		/// client cannot pair these results with a particular request. It can only tell that one
		/// such call finished.
		/// </summary>
		[DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnLogin([In] System.Int32 status);

		[DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnLogOut([In] System.Int32 status);

		[DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnImport([In] System.Int32 status, [In] System.Int32 transactionId);

		[DispId(6), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnExport([In] System.Int32 status, [In] System.Int32 transactionId);

		[DispId(7), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnDeleteInStorage([In] System.Int32 status, [In] System.Int32 transactionId);

		[DispId(8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnCreateDirectoryInStorage([In] System.Int32 status, [In] System.Int32 transactionId);

		[DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnMoveInStorage([In] System.Int32 status, [In] System.Int32 transactionId);

		[DispId(10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnCopyInStorage([In] System.Int32 status, [In] System.Int32 transactionId);

		[DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnRename([In] System.Int32 status, [In] System.Int32 transactionId);

		[DispId(12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnSecureDeleteFile([In] System.Int32 status, [In] System.Int32 transactionId);

		/// <summary>
		/// Like login and logout, this result has no operation number. Overlapping PIN changes
		/// therefore cannot be told apart.
		/// </summary>
		[DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnChangePin([In] System.Int32 status);

		/// <summary>
		/// The listing arrives as a SAFEARRAY of VARIANTs, so every element reaches .NET as object
		/// and needs a type check before use. The list comes first, ahead of status and operation
		/// number, unlike every other event; a handler must keep this order.
		/// </summary>
		[DispId(14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnGetItems([In,
			 MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] System.Array list, [In] System.Int32 status, [In] System.Int32 transactionId);

		/// <summary>
		/// The operation number here is the one to match against the pending request being
		/// cancelled. The native side alone decides whether a cancelled request still raises its
		/// own completion event afterwards.
		/// </summary>
		[DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnCancelOperation([In] System.Int32 status, [In] System.Int32 transactionId);

		/// <summary>
		/// The first argument is a progress value, not a status, so it must not go through the
		/// status checks used elsewhere. Its range is set by the native server. The operation
		/// number has no [In] mark, unlike the other events, but it is still passed by value.
		/// </summary>
		[DispId(16), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void OnProgressChanged([In] System.Int32 progress, System.Int32 transactionId);
	}

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnCancelOperation event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnCancelOperationEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnChangePin event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnChangePinEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnCopyInStorage event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnCopyInStorageEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnCreateDirectoryInStorage event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnCreateDirectoryInStorageEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnDeleteInStorage event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnDeleteInStorageEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnExport event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnExportEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnGeneratedAndInit event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnGeneratedAndInitEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnGetItems event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnGetItemsEventHandler ([In,  MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_VARIANT)] System.Array list, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnImport event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnImportEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnInit event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnInitEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnLogOut event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnLogOutEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnLogin event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnLoginEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnMoveInStorage event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnMoveInStorageEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnProgressChanged event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnProgressChangedEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 progress, System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnRename event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnRenameEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);

	/// <summary>
	/// <para>Delegate. </para>
	/// <para>Represents the method that handles the 
	/// _ISecStorageEvents.OnSecureDeleteFile event.</para>
	/// </summary>
	[ComVisible(false)]
	public delegate void _ISecStorageEvents_OnSecureDeleteFileEventHandler ([In,  MarshalAs(UnmanagedType.I4)] System.Int32 status, [In,  MarshalAs(UnmanagedType.I4)] System.Int32 transactionId);
	#endregion
}
