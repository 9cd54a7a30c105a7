/*
 * Implements the _ISecStorageEvents callback interface by forwarding each incoming event to a
 * matching public delegate field. Each callback reads its field once into a local, returns
 * silently when it is null, and otherwise passes its arguments through unchanged. Code outside the
 * class attaches and detaches handlers by writing the fields directly, with no locking. The
 * internal constructor starts every field empty, so each callback does nothing until a handler is
 * assigned.
 */
using System.Runtime.InteropServices;
using System;
namespace SecStorageComLib
{
    /// <summary>
    /// ClassInterfaceType.None stops a class interface from being generated, so COM clients see
    /// only the implemented _ISecStorageEvents interface. FHidden marks the type as hidden in type
    /// library browsers.
    /// </summary>
    [ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ISecStorageEvents_SinkHelper : _ISecStorageEvents
    {
        /// <summary>
        /// Each event has its own delegate field, and null means the event is ignored. Only one
        /// delegate value is held per field, so assigning it replaces any earlier handler unless
        /// the caller combines delegates itself.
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
        /// The constructor sets this to 0, and no other member of this class reads or changes it.
        /// </summary>
        public int m_dwCookie;
        
        public void OnInit(int status, int transactionId)
        {
            // The handler is copied to a local before the null test. If another thread clears the
            // field between the check and the call, the copied handler is still invoked and no
            // NullReferenceException occurs.
            var onInitDelegate = this.m_OnInitDelegate;
            if ((onInitDelegate != null))
            {
                // Exceptions thrown by the handler are not caught here and propagate back to
                // whoever raised the event.
                onInitDelegate(status, transactionId);
            }
        }
        
        /// <summary>
        /// This event is separate from OnInit and has its own field. A handler attached only to
        /// m_OnInitDelegate does not receive it, even though both carry the same status and
        /// transaction id pair.
        /// </summary>
        public void OnGeneratedAndInit(int status, int transactionId)
        {
            var onGeneratedAndInitDelegate = this.m_OnGeneratedAndInitDelegate;
            if ((onGeneratedAndInitDelegate != null))
            {
                onGeneratedAndInitDelegate(status, transactionId);
            }
        }
        
        /// <summary>
        /// Login, logout and PIN change carry only a status. Handlers for these events cannot match
        /// the call to a transaction id.
        /// </summary>
        public void OnLogin(int status)
        {
            var onLoginDelegate = this.m_OnLoginDelegate;
            if ((onLoginDelegate != null))
            {
                onLoginDelegate(status);
            }
        }
        
        public void OnLogOut(int status)
        {
            var onLogOutDelegate = this.m_OnLogOutDelegate;
            if ((onLogOutDelegate != null))
            {
                onLogOutDelegate(status);
            }
        }
        
        /// <summary>
        /// Status and transaction id are forwarded as raw integers. No status value is checked or
        /// treated as an error here, so handlers must interpret them.
        /// </summary>
        public void OnImport(int status, int transactionId)
        {
            var onImportDelegate = this.m_OnImportDelegate;
            if ((onImportDelegate != null))
            {
                onImportDelegate(status, transactionId);
            }
        }
        
        public void OnExport(int status, int transactionId)
        {
            var onExportDelegate = this.m_OnExportDelegate;
            if ((onExportDelegate != null))
            {
                onExportDelegate(status, transactionId);
            }
        }
        
        public void OnDeleteInStorage(int status, int transactionId)
        {
            var onDeleteInStorageDelegate = this.m_OnDeleteInStorageDelegate;
            if ((onDeleteInStorageDelegate != null))
            {
                onDeleteInStorageDelegate(status, transactionId);
            }
        }
        
        public void OnCreateDirectoryInStorage(int status, int transactionId)
        {
            var onCreateDirectoryInStorageDelegate = this.m_OnCreateDirectoryInStorageDelegate;
            if ((onCreateDirectoryInStorageDelegate != null))
            {
                onCreateDirectoryInStorageDelegate(status, transactionId);
            }
        }
        
        public void OnMoveInStorage(int status, int transactionId)
        {
            var onMoveInStorageDelegate = this.m_OnMoveInStorageDelegate;
            if ((onMoveInStorageDelegate != null))
            {
                onMoveInStorageDelegate(status, transactionId);
            }
        }
        
        public void OnCopyInStorage(int status, int transactionId)
        {
            var onCopyInStorageDelegate = this.m_OnCopyInStorageDelegate;
            if ((onCopyInStorageDelegate != null))
            {
                onCopyInStorageDelegate(status, transactionId);
            }
        }
        
        /// <summary>
        /// Rename follows the same snapshot-then-invoke pattern as the other storage operations. An
        /// unset handler drops the event without any trace.
        /// </summary>
        public void OnRename(int status, int transactionId)
        {
            var onRenameDelegate = this.m_OnRenameDelegate;
            if ((onRenameDelegate != null))
            {
                onRenameDelegate(status, transactionId);
            }
        }
        
        public void OnSecureDeleteFile(int status, int transactionId)
        {
            var onSecureDeleteFileDelegate = this.m_OnSecureDeleteFileDelegate;
            if ((onSecureDeleteFileDelegate != null))
            {
                onSecureDeleteFileDelegate(status, transactionId);
            }
        }
        
        /// <summary>
        /// With no handler attached, the PIN-change result is discarded. Nothing is queued for a
        /// handler attached later.
        /// </summary>
        public void OnChangePin(int status)
        {
            var onChangePinDelegate = this.m_OnChangePinDelegate;
            if ((onChangePinDelegate != null))
            {
                onChangePinDelegate(status);
            }
        }
        
        /// <summary>
        /// The list reaches the handler as the same array reference, with no copy, length check or
        /// null check. It may be null or empty, and a handler that keeps it sees any later changes
        /// made by the caller.
        /// </summary>
        public void OnGetItems(System.Array list, int status, int transactionId)
        {
            // Uses the same local snapshot as every other callback. The array and both integers go
            // to the handler in their received order.
            var onGetItemsDelegate = this.m_OnGetItemsDelegate;
            if ((onGetItemsDelegate != null))
            {
                onGetItemsDelegate(list, status, transactionId);
            }
        }
        
        public void OnCancelOperation(int status, int transactionId)
        {
            // Cancellation is reported like any other completion, with a status and the
            // transaction id of the cancelled operation.
            var onCancelOperationDelegate = this.m_OnCancelOperationDelegate;
            if ((onCancelOperationDelegate != null))
            {
                onCancelOperationDelegate(status, transactionId);
            }
        }
        
        /// <summary>
        /// The progress is forwarded without clamping. Handlers must not assume it lies between
        /// 0 and 100.
        /// </summary>
        public void OnProgressChanged(int progress, int transactionId)
        {
            // Progress events for a transaction may arrive before that transaction's completion
            // event. The handler receives each value in the order the caller raises them, with
            // nothing filtered or merged.
            var onProgressChangedDelegate = this.m_OnProgressChangedDelegate;
            if ((onProgressChangedDelegate != null))
            {
                onProgressChangedDelegate(progress, transactionId);
            }
        }

        /// <summary>
        /// Because the constructor is internal, only code in this assembly can create the sink. The
        /// explicit assignments equal the default field values and leave every handler unset.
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
