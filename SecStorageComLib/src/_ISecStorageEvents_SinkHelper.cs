using System.Runtime.InteropServices;
using System;
namespace SecStorageComLib
{
    /// <summary>
    /// Receives the component's events through _ISecStorageEvents and forwards each one to the
    /// delegate stored for it. A slot left null means that event is dropped without any error.
    /// </summary>
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ISecStorageEvents_SinkHelper : _ISecStorageEvents
    {
        /// <summary>
        /// Each field holds at most one delegate per event. Assigning to a field replaces the
        /// previous handler, while combining delegates keeps all of them, and they run in
        /// invocation-list order.
        /// </summary>
        public _ISecStorageEvents_OnInitEventHandler m_OnInitDelegate;
        public _ISecStorageEvents_OnGeneratedAndInitEventHandler m_OnGeneratedAndInitDelegate;
        public _ISecStorageEvents_OnLoginEventHandler m_OnLoginDelegate;
        public _ISecStorageEvents_OnLogOutEventHandler m_OnLogOutDelegate;
        public _ISecStorageEvents_OnImportEventHandler m_OnImportDelegate;
        public _ISecStorageEvents_OnExportEventHandler m_OnExportDelegate;
        public _ISecStorageEvents_OnDeleteInStorageEventHandler m_OnDeleteInStorageDelegate;
        public _ISecStorageEvents_OnCreateDirectoryInStorageEventHandler m_OnCreateDirectoryInStorageDelegate;
        public _ISecStorageEvents_OnMoveInStorageEventHandler m_OnMoveInStorageDelegate;
        public _ISecStorageEvents_OnCopyInStorageEventHandler m_OnCopyInStorageDelegate;
        public _ISecStorageEvents_OnRenameEventHandler m_OnRenameDelegate;
        public _ISecStorageEvents_OnSecureDeleteFileEventHandler m_OnSecureDeleteFileDelegate;
        public _ISecStorageEvents_OnChangePinEventHandler m_OnChangePinDelegate;
        public _ISecStorageEvents_OnGetItemsEventHandler m_OnGetItemsDelegate;
        public _ISecStorageEvents_OnCancelOperationEventHandler m_OnCancelOperationDelegate;
        public _ISecStorageEvents_OnProgressChangedEventHandler m_OnProgressChangedDelegate;
        /// <summary>
        /// m_dwCookie is zero until a value is stored after construction. It has no role in
        /// forwarding events.
        /// </summary>
        public int m_dwCookie;
        
        public void OnInit(int lErrorCode, int lSessionID)
        {
            // Each handler copies its field into a local before the null check. Another thread may
            // clear the field between the check and the call, and the copy keeps that from causing
            // a NullReferenceException. Every handler below follows this pattern.
            var onInitDelegate = this.m_OnInitDelegate;
            if ((onInitDelegate != null))
            {
                // Any exception thrown by the registered handler passes straight up to the caller
                // of this method, because nothing here catches it.
                onInitDelegate(lErrorCode, lSessionID);
            }
        }
        
        public void OnGeneratedAndInit(int lErrorCode, int lSessionID)
        {
            var onGeneratedAndInitDelegate = this.m_OnGeneratedAndInitDelegate;
            if ((onGeneratedAndInitDelegate != null))
            {
                onGeneratedAndInitDelegate(lErrorCode, lSessionID);
            }
        }
        
        public void OnLogin(int lErrorCode)
        {
            var onLoginDelegate = this.m_OnLoginDelegate;
            if ((onLoginDelegate != null))
            {
                onLoginDelegate(lErrorCode);
            }
        }
        
        public void OnLogOut(int lErrorCode)
        {
            var onLogOutDelegate = this.m_OnLogOutDelegate;
            if ((onLogOutDelegate != null))
            {
                onLogOutDelegate(lErrorCode);
            }
        }
        
        /// <summary>
        /// The second argument is passed to the handler unchanged. No range or meaning is checked
        /// here, and the same holds for the sibling operation events.
        /// </summary>
        public void OnImport(int lErrorCode, int fompleted)
        {
            var onImportDelegate = this.m_OnImportDelegate;
            if ((onImportDelegate != null))
            {
                onImportDelegate(lErrorCode, fompleted);
            }
        }
        
        public void OnExport(int lErrorCode, int fompleted)
        {
            var onExportDelegate = this.m_OnExportDelegate;
            if ((onExportDelegate != null))
            {
                onExportDelegate(lErrorCode, fompleted);
            }
        }
        
        public void OnDeleteInStorage(int lErrorCode, int fompleted)
        {
            var onDeleteInStorageDelegate = this.m_OnDeleteInStorageDelegate;
            if ((onDeleteInStorageDelegate != null))
            {
                onDeleteInStorageDelegate(lErrorCode, fompleted);
            }
        }
        
        public void OnCreateDirectoryInStorage(int lErrorCode, int fompleted)
        {
            var onCreateDirectoryInStorageDelegate = this.m_OnCreateDirectoryInStorageDelegate;
            if ((onCreateDirectoryInStorageDelegate != null))
            {
                onCreateDirectoryInStorageDelegate(lErrorCode, fompleted);
            }
        }
        
        public void OnMoveInStorage(int lErrorCode, int fompleted)
        {
            var onMoveInStorageDelegate = this.m_OnMoveInStorageDelegate;
            if ((onMoveInStorageDelegate != null))
            {
                onMoveInStorageDelegate(lErrorCode, fompleted);
            }
        }
        
        public void OnCopyInStorage(int lErrorCode, int fompleted)
        {
            var onCopyInStorageDelegate = this.m_OnCopyInStorageDelegate;
            if ((onCopyInStorageDelegate != null))
            {
                onCopyInStorageDelegate(lErrorCode, fompleted);
            }
        }
        
        public void OnRename(int lErrorCode, int fompleted)
        {
            var onRenameDelegate = this.m_OnRenameDelegate;
            if ((onRenameDelegate != null))
            {
                onRenameDelegate(lErrorCode, fompleted);
            }
        }
        
        public void OnSecureDeleteFile(int lErrorCode, int fompleted)
        {
            var onSecureDeleteFileDelegate = this.m_OnSecureDeleteFileDelegate;
            if ((onSecureDeleteFileDelegate != null))
            {
                onSecureDeleteFileDelegate(lErrorCode, fompleted);
            }
        }
        
        public void OnChangePin(int lErrorCode)
        {
            var onChangePinDelegate = this.m_OnChangePinDelegate;
            if ((onChangePinDelegate != null))
            {
                onChangePinDelegate(lErrorCode);
            }
        }
        
        /// <summary>
        /// paszNames reaches the handler as the same array reference, with no copy, length check or
        /// null check. It may be null or empty, and a handler that keeps it sees any later changes
        /// made by the caller.
        /// </summary>
        public void OnGetItems(System.Array paszNames, int fDirectory, int fIsSecured)
        {
            var onGetItemsDelegate = this.m_OnGetItemsDelegate;
            if ((onGetItemsDelegate != null))
            {
                onGetItemsDelegate(paszNames, fDirectory, fIsSecured);
            }
        }
        
        public void OnCancelOperation(int lErrorCode, int fompleted)
        {
            var onCancelOperationDelegate = this.m_OnCancelOperationDelegate;
            if ((onCancelOperationDelegate != null))
            {
                onCancelOperationDelegate(lErrorCode, fompleted);
            }
        }
        
        /// <summary>
        /// lPercentProgress is forwarded without clamping. Handlers must not assume it lies between
        /// 0 and 100.
        /// </summary>
        public void OnProgressChanged(int lPercentProgress, int fCompleted)
        {
            var onProgressChangedDelegate = this.m_OnProgressChangedDelegate;
            if ((onProgressChangedDelegate != null))
            {
                onProgressChangedDelegate(lPercentProgress, fCompleted);
            }
        }

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink. Every slot
        /// begins null and the cookie begins at zero. Any event raised before a handler is assigned
        /// is ignored.
        /// </summary>
        internal _ISecStorageEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnInitDelegate = null;
            this.m_OnGeneratedAndInitDelegate = null;
            this.m_OnLoginDelegate = null;
            this.m_OnLogOutDelegate = null;
            this.m_OnImportDelegate = null;
            this.m_OnExportDelegate = null;
            this.m_OnDeleteInStorageDelegate = null;
            this.m_OnCreateDirectoryInStorageDelegate = null;
            this.m_OnMoveInStorageDelegate = null;
            this.m_OnCopyInStorageDelegate = null;
            this.m_OnRenameDelegate = null;
            this.m_OnSecureDeleteFileDelegate = null;
            this.m_OnChangePinDelegate = null;
            this.m_OnGetItemsDelegate = null;
            this.m_OnCancelOperationDelegate = null;
            this.m_OnProgressChangedDelegate = null;
        }
    }
}
