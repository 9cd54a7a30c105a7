/*
 * Implements _ISecStorageEvents_Event on the provider by mapping each of its sixteen event
 * accessors onto the provider's add_ and remove_ methods, so a subscription made through the
 * interface reaches the connection-point handling of the same class. Finalize undoes that wiring:
 * under a lock on the provider, it unadvises every sink helper in m_aEventSinkHelpers by its
 * cookie and releases m_ConnectionPoint. Whatever happens during that, it then clears both fields.
 */
namespace SecStorageComLib
{
    using System;
    using System.Runtime.InteropServices;

    // _ISecStorageEvents_Event implemented over the add_/remove_ methods of the other part
    internal sealed partial class _ISecStorageEvents_EventProvider
    {
        /// <summary>
        /// These are explicit implementations, so the events can be reached only through an
        /// _ISecStorageEvents_Event reference, such as the SecStorage coclass interface. Each
        /// accessor hands its delegate unchanged to the matching add_ or remove_ method.
        /// </summary>
        event _ISecStorageEvents_OnInitEventHandler _ISecStorageEvents_Event.OnInit { add { add_OnInit(value); } remove { remove_OnInit(value); } }
        event _ISecStorageEvents_OnGeneratedAndInitEventHandler _ISecStorageEvents_Event.OnGeneratedAndInit { add { add_OnGeneratedAndInit(value); } remove { remove_OnGeneratedAndInit(value); } }
        event _ISecStorageEvents_OnLoginEventHandler _ISecStorageEvents_Event.OnLogin { add { add_OnLogin(value); } remove { remove_OnLogin(value); } }
        event _ISecStorageEvents_OnLogOutEventHandler _ISecStorageEvents_Event.OnLogOut { add { add_OnLogOut(value); } remove { remove_OnLogOut(value); } }
        event _ISecStorageEvents_OnImportEventHandler _ISecStorageEvents_Event.OnImport { add { add_OnImport(value); } remove { remove_OnImport(value); } }
        event _ISecStorageEvents_OnExportEventHandler _ISecStorageEvents_Event.OnExport { add { add_OnExport(value); } remove { remove_OnExport(value); } }
        event _ISecStorageEvents_OnDeleteInStorageEventHandler _ISecStorageEvents_Event.OnDeleteInStorage { add { add_OnDeleteInStorage(value); } remove { remove_OnDeleteInStorage(value); } }
        event _ISecStorageEvents_OnCreateDirectoryInStorageEventHandler _ISecStorageEvents_Event.OnCreateDirectoryInStorage { add { add_OnCreateDirectoryInStorage(value); } remove { remove_OnCreateDirectoryInStorage(value); } }
        event _ISecStorageEvents_OnMoveInStorageEventHandler _ISecStorageEvents_Event.OnMoveInStorage { add { add_OnMoveInStorage(value); } remove { remove_OnMoveInStorage(value); } }
        event _ISecStorageEvents_OnCopyInStorageEventHandler _ISecStorageEvents_Event.OnCopyInStorage { add { add_OnCopyInStorage(value); } remove { remove_OnCopyInStorage(value); } }
        event _ISecStorageEvents_OnRenameEventHandler _ISecStorageEvents_Event.OnRename { add { add_OnRename(value); } remove { remove_OnRename(value); } }
        event _ISecStorageEvents_OnSecureDeleteFileEventHandler _ISecStorageEvents_Event.OnSecureDeleteFile { add { add_OnSecureDeleteFile(value); } remove { remove_OnSecureDeleteFile(value); } }
        event _ISecStorageEvents_OnChangePinEventHandler _ISecStorageEvents_Event.OnChangePin { add { add_OnChangePin(value); } remove { remove_OnChangePin(value); } }
        event _ISecStorageEvents_OnGetItemsEventHandler _ISecStorageEvents_Event.OnGetItems { add { add_OnGetItems(value); } remove { remove_OnGetItems(value); } }
        event _ISecStorageEvents_OnCancelOperationEventHandler _ISecStorageEvents_Event.OnCancelOperation { add { add_OnCancelOperation(value); } remove { remove_OnCancelOperation(value); } }
        event _ISecStorageEvents_OnProgressChangedEventHandler _ISecStorageEvents_Event.OnProgressChanged { add { add_OnProgressChanged(value); } remove { remove_OnProgressChanged(value); } }

#pragma warning disable CS0465 // the method that Dispose calls, not the destructor
        /// <summary>
        /// Unadvises every sink helper still listed and releases the connection point. Failures
        /// are swallowed; both fields are null afterwards.
        /// </summary>
        private void Finalize()
        {
            // Locks on the provider instance, so this teardown cannot interleave with other code
            // that locks the same object while the sink list is walked.
            lock (this)
            {
                try
                {
                    // When no connection point was ever obtained, no COM call is made and only the
                    // fields are cleared.
                    if (m_ConnectionPoint != null)
                    {
                        foreach (_ISecStorageEvents_SinkHelper wrapper in m_aEventSinkHelpers)
                        {
                            // Unadvise with the cookie stored in each sink helper detaches that
                            // sink from the server's connection point. If one call throws, the
                            // remaining sinks and the release are skipped, and the catch below
                            // swallows the exception.
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                        }
                        // Drops the runtime wrapper's reference to the connection point once the
                        // sinks are detached.
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Clearing both fields in finally makes any later call a no-op, because the
                    // null check then skips every COM call.
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
#pragma warning restore CS0465
    }
}
