/*
 * Declares the COM interop types for the security storage server: the dual dispatch interface
 * ISecStorage, the coclass interface SecStorage that joins those methods to the event interface so
 * one reference can both call and subscribe, the event interface whose handlers are wired through
 * _ISecStorageEvents_EventProvider, and SecStorageItem for listing results. Paths cross as BSTRs,
 * and passwords and PINs cross as SAFEARRAYs of VT_UI1 bytes. Most methods also take a transaction
 * id that the caller chooses and passes in.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SecStorageComLib
{
	#region ISecStorage
	/// <summary>
	/// <para>Dispatch interface of the security storage COM server. Every call returns at once;
	/// its result follows through the matching _ISecStorageEvents event.</para>
	/// </summary>
	[ComImport, Guid("5B0D2C71-3E8A-4F2B-9C6D-2A7E1F4B8C30"), TypeLibType((
		 System.Int16) (TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)),
	 InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ISecStorage
	{
		/// <summary>
		/// The runtime supplies the body of each InternalCall member and calls the server through
		/// IDispatch by DispId. Reordering members here changes nothing, but changing a DispId
		/// calls a different server method, so each one must keep matching the server's type
		/// library.
		/// </summary>
		[DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void GenerateAndInit([In, MarshalAs(UnmanagedType.BStr)] string indexFile, [In, MarshalAs(UnmanagedType.BStr)] string dataDir,
			[In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] byte[] password, [In] System.Int32 transactionId);

		/// <summary>
		/// Takes the same kinds of values as GenerateAndInit but in a different order: password and
		/// transaction id come before the data folder, which is last here.
		/// </summary>
		[DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Init([In, MarshalAs(UnmanagedType.BStr)] string indexFile, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] byte[] password,
			[In] System.Int32 transactionId, [In, MarshalAs(UnmanagedType.BStr)] string dataDir);

		/// <summary>
		/// Login, Logout and ChangePinByPin take no transaction id, unlike most methods here.
		/// </summary>
		[DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Login([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] byte[] password);

		[DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Logout();

		/// <summary>
		/// Both PINs are byte arrays, and pinType is an Int32 that is passed to the server as
		/// given.
		/// </summary>
		[DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void ChangePinByPin([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] byte[] oldPin,
			[In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] byte[] newPin, [In] System.Int32 pinType);

		/// <summary>
		/// The two DateTime arguments are marshaled by the runtime as OLE DATE values.
		/// </summary>
		[DispId(6), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Import([In, MarshalAs(UnmanagedType.BStr)] string localFile, [In, MarshalAs(UnmanagedType.BStr)] string storageDir,
			[In] DateTime createdUtc, [In] DateTime modifiedUtc, [In] System.Int32 transactionId);

		/// <summary>
		/// Works in the opposite direction from Import: it takes a storage path and a local folder.
		/// </summary>
		[DispId(7), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Export([In, MarshalAs(UnmanagedType.BStr)] string storagePath, [In, MarshalAs(UnmanagedType.BStr)] string localDir, [In] System.Int32 transactionId);

		[DispId(8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void CreateDirectoryInStorage([In, MarshalAs(UnmanagedType.BStr)] string path, [In] System.Int32 transactionId);

		[DispId(9), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void CopyInStorage([In, MarshalAs(UnmanagedType.BStr)] string fromPath, [In, MarshalAs(UnmanagedType.BStr)] string toDir, [In] System.Int32 transactionId);

		[DispId(10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void MoveInStorage([In, MarshalAs(UnmanagedType.BStr)] string fromPath, [In, MarshalAs(UnmanagedType.BStr)] string toDir, [In] System.Int32 transactionId);

		[DispId(11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void Rename([In, MarshalAs(UnmanagedType.BStr)] string path, [In, MarshalAs(UnmanagedType.BStr)] string newName, [In] System.Int32 transactionId);

		[DispId(12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void DeleteInStorage([In, MarshalAs(UnmanagedType.BStr)] string path, [In] System.Int32 transactionId);

		/// <summary>
		/// includeSubdirs is an Int32 rather than a bool, and it is sent to the server as given.
		/// </summary>
		[DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void GetItemsForDirectory([In, MarshalAs(UnmanagedType.BStr)] string path, [In] System.Int32 transactionId, [In] System.Int32 includeSubdirs);

		/// <summary>
		/// Takes only a transaction id, the same kind of value the other operations receive.
		/// </summary>
		[DispId(14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void CancelOperation([In] System.Int32 transactionId);

		[DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void SecureDeleteFile([In, MarshalAs(UnmanagedType.BStr)] string localPath, [In] System.Int32 transactionId);

		/// <summary>
		/// This is the only method that returns data through a parameter. The out value arrives as
		/// a System.Array built from the SAFEARRAY, so a caller that needs bytes must cast it to
		/// byte[].
		/// </summary>
		[DispId(16), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		void GeneratePartialPassword([Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] out System.Array partialPassword);
	}
	#endregion

	#region SecStorage
	/// <summary>
	/// <para>Coclass interface: <c>new SecStorage()</c> creates the server, SecStorageClass.</para>
	/// </summary>
	[ComImport, Guid("5B0D2C71-3E8A-4F2B-9C6D-2A7E1F4B8C30"), CoClass(typeof(SecStorageClass))]
	public interface SecStorage : ISecStorage, _ISecStorageEvents_Event
	{
	}
	#endregion

	#region _ISecStorageEvents_Event
	/// <summary>
	/// <para>Event interface of the server's coclass; its events are wired through
	/// _ISecStorageEvents_EventProvider to the server's connection point.</para>
	/// </summary>
	[ComEventInterface(typeof(_ISecStorageEvents), typeof(_ISecStorageEvents_EventProvider)),
	 TypeLibType((System.Int16) TypeLibTypeFlags.FHidden), ComVisible(false)]
	public interface _ISecStorageEvents_Event
	{
		/// <summary>
		/// OnProgressChanged is the only event not named after an ISecStorage method.
		/// GeneratePartialPassword has no event of its name, because it returns its value directly.
		/// </summary>
		event _ISecStorageEvents_OnInitEventHandler OnInit;
		event _ISecStorageEvents_OnGeneratedAndInitEventHandler OnGeneratedAndInit;
		event _ISecStorageEvents_OnLoginEventHandler OnLogin;
		event _ISecStorageEvents_OnLogOutEventHandler OnLogOut;
		event _ISecStorageEvents_OnImportEventHandler OnImport;
		event _ISecStorageEvents_OnExportEventHandler OnExport;
		event _ISecStorageEvents_OnDeleteInStorageEventHandler OnDeleteInStorage;
		event _ISecStorageEvents_OnCreateDirectoryInStorageEventHandler OnCreateDirectoryInStorage;
		event _ISecStorageEvents_OnMoveInStorageEventHandler OnMoveInStorage;
		event _ISecStorageEvents_OnCopyInStorageEventHandler OnCopyInStorage;
		event _ISecStorageEvents_OnRenameEventHandler OnRename;
		event _ISecStorageEvents_OnSecureDeleteFileEventHandler OnSecureDeleteFile;
		event _ISecStorageEvents_OnChangePinEventHandler OnChangePin;
		event _ISecStorageEvents_OnGetItemsEventHandler OnGetItems;
		event _ISecStorageEvents_OnCancelOperationEventHandler OnCancelOperation;
		event _ISecStorageEvents_OnProgressChangedEventHandler OnProgressChanged;
	}
	#endregion

	#region SecStorageItem
	/// <summary>
	/// <para>One element of the list that OnGetItems carries: a file or folder in the storage.</para>
	/// </summary>
	[ComVisible(true), Serializable]
	public struct SecStorageItem
	{
		/// <summary>Name of the file or folder, without its path.</summary>
		public string Name;
		/// <summary>Full storage path, with '/' separators.</summary>
		public string Path;
		/// <summary>
		/// Tells a folder from a file, because both kinds share this one record type.
		/// </summary>
		public bool IsDirectory;
		public long Size;
		public DateTime CreatedUtc;
		public DateTime ModifiedUtc;
	}
	#endregion
}
