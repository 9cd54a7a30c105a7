/*
 * Bridges the COM connection-point events of _ISecStorageEvents to .NET delegates. Any add_ method
 * looks up the connection point on the container given to the constructor, but only when none is
 * cached. It then advises one new sink helper per delegate and keeps that helper, with its cookie,
 * in one list shared by every event kind. The matching remove_ method unadvises and drops the
 * first helper holding an equal delegate. If that was the only helper left, the connection point
 * is released and both it and the list go back to null, so the next add starts over through Init.
 * Every add and remove locks on the provider instance.
 */
namespace SecStorageComLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    using System.Collections;

    // Event support class for event interface _ISecStorageEvents
    internal sealed partial class _ISecStorageEvents_EventProvider : _ISecStorageEvents_Event, System.IDisposable
    {
        /// <summary>
        /// The event source passed to the constructor. It is set once there and read only by Init,
        /// so the connection point can be looked up again after the last handler has been removed.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        /// <summary>
        /// All sink helpers currently advised, in subscription order, for every event kind
        /// together; each entry had one delegate field filled in by an add_ method and carries the
        /// cookie needed to unadvise it. It is created in Init and cleared in remove_ together with
        /// m_ConnectionPoint, so it is null before the first add and again after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Connection point for _ISecStorageEvents, found on first use. Null means no lookup has
        /// happened since construction or since the last handler was removed; the add_ methods test
        /// it to decide whether Init must run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the interface's IID on the container and starts an
        /// empty helper list. It is called only from add_ methods, under the lock, and only while
        /// no connection point is cached.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmp = null;
            // The IID is the Guid attached to the _ISecStorageEvents interface type, which is the
            // outgoing interface the source fires its events through.
            Guid g = typeof(_ISecStorageEvents).GUID;
            // If the container has no connection point for that IID, the call fails with an
            // exception before either field is assigned, so m_ConnectionPoint stays null and the
            // next add tries the lookup again.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
            m_ConnectionPoint = tmp;
            // A fresh list replaces whatever was there. This runs only while m_ConnectionPoint is
            // null, and remove_ nulls the point only after the list has been emptied.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes one OnInit handler by advising a dedicated sink helper, so every added
        /// delegate is a separate COM registration with its own cookie. Adding the same delegate
        /// twice creates two helpers and two registrations, and it then takes two remove calls to
        /// undo them.
        /// </summary>
        public void add_OnInit(_ISecStorageEvents_OnInitEventHandler _ISecStorageEvents_OnInitEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;

            // Locking on this serialises every add and remove across all event kinds, because they
            // share the connection point, the list and the lookup done by Init.
            lock (this)
            {
                // On the first subscription, or the first one after the last handler was removed,
                // Init finds the connection point and creates the list before anything is advised.
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }

                // A new helper is made for each call and never shared between delegates, which is
                // what lets remove_ find a subscription by its delegate alone.
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                // Advise registers the helper with the event source and returns the cookie for
                // this registration. If Advise throws, the helper never reaches the list, but a
                // connection point that Init has just found stays cached.
                m_ConnectionPoint.Advise(wrapper, out cookie);
                // The cookie is stored on the helper because Unadvise in remove_ needs exactly
                // this value, not the delegate.
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnInitDelegate = _ISecStorageEvents_OnInitEvent;
                // The helper is appended only after Advise has succeeded, so the list holds only
                // helpers that are registered with the source.
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// Unsubscribes the first helper whose OnInit delegate equals the argument. Delegates
        /// compare equal when their target and method match, so a new delegate built from the same
        /// method still works as the key. If nothing matches, or nothing was ever added, nothing
        /// changes and no error is raised.
        /// </summary>
        public void remove_OnInit(_ISecStorageEvents_OnInitEventHandler _ISecStorageEvents_OnInitEvent)
        {
            int numEventSinks;
            lock (this)
            {
                // A null list means no handler of any kind is subscribed, so there is nothing to
                // unadvise.
                if ((this.m_aEventSinkHelpers != null))
                {
                    // The count is taken before any removal and serves two roles: it bounds the
                    // loop, and it tells the test below whether the removed helper was the last
                    // one.
                    numEventSinks = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Helpers with a null OnInit field are skipped, and the null test comes
                        // first so that Equals is only ever called on a set delegate.
                        if (((wrapper.m_OnInitDelegate != null)
                                    && wrapper.m_OnInitDelegate.Equals(_ISecStorageEvents_OnInitEvent)))
                        {
                            // Removing an entry shifts the later entries down one place. This does
                            // no harm, because the loop leaves right after a match.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // The cookie stored at add time tells the source which registration to
                            // drop; the other helpers stay advised.
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            // numEventSinks is the count before RemoveAt, so a value above 1 means
                            // other helpers, of any event kind, are still listed and the
                            // connection point must be kept. For example, with 3 helpers, removing
                            // the one at index 1 leaves 2 and exits the loop here.
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            // This is reached only when the removed helper was the sole entry,
                            // meaning the count was 1 before RemoveAt. The list is now empty, so
                            // the connection point's runtime callable wrapper is released.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            // Both fields return to null together. That is the state add_ checks
                            // to call Init again, and the state remove_ checks to do nothing.
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        // The index advances only on a miss. A hit always leaves through one of
                        // the breaks, so at most one helper is removed per call.
                        i = i + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same subscription steps, but the delegate goes into the helper's
        /// OnGeneratedAndInit field. OnInit and OnGeneratedAndInit handlers added this way sit side
        /// by side in the one list and share the one connection point.
        /// </summary>
        public void add_OnGeneratedAndInit(_ISecStorageEvents_OnGeneratedAndInitEventHandler _ISecStorageEvents_OnGeneratedAndInitEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;

            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnGeneratedAndInitDelegate = _ISecStorageEvents_OnGeneratedAndInitEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// Worked case: handler A for OnInit and handler B for OnGeneratedAndInit are subscribed,
        /// so the list holds 2 helpers. Removing B gives a numEventSinks of 2, and the match at
        /// index 1 is removed and unadvised. Since 2 &gt; 1, the loop exits with the connection
        /// point still held for A.
        /// </summary>
        public void remove_OnGeneratedAndInit(_ISecStorageEvents_OnGeneratedAndInitEventHandler _ISecStorageEvents_OnGeneratedAndInitEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    numEventSinks = this.m_aEventSinkHelpers.Count;
                    int i = 0;

                    // The bound is the starting count. The list changes only just before a break,
                    // so indexing up to this bound never runs past the end.
                    while (i < numEventSinks)
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnGeneratedAndInitDelegate != null)
                                    && wrapper.m_OnGeneratedAndInitDelegate.Equals(_ISecStorageEvents_OnGeneratedAndInitEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);

                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// The lock is taken before m_ConnectionPoint is tested, so two threads subscribing at once
        /// cannot both run Init and advise on different connection point objects.
        /// </summary>
        public void add_OnLogin(_ISecStorageEvents_OnLoginEventHandler _ISecStorageEvents_OnLoginEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnLoginDelegate = _ISecStorageEvents_OnLoginEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// Passing a handler that was added only for another event, such as OnLogOut, removes
        /// nothing, because only the OnLogin field of each helper is compared.
        /// </summary>
        public void remove_OnLogin(_ISecStorageEvents_OnLoginEventHandler _ISecStorageEvents_OnLoginEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    numEventSinks = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnLoginDelegate != null)
                                    && wrapper.m_OnLoginDelegate.Equals(_ISecStorageEvents_OnLoginEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise runs after the entry is already out of the list, and still
                            // under the lock, so no other add or remove can see the helper in
                            // between.
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);

                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// A null handler is not rejected: a helper is still advised and listed. remove_OnLogOut
        /// never matches such a helper, because its test requires a non-null OnLogOut field.
        /// </summary>
        public void add_OnLogOut(_ISecStorageEvents_OnLogOutEventHandler _ISecStorageEvents_OnLogOutEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnLogOutDelegate = _ISecStorageEvents_OnLogOutEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// Subscriptions are matched in list order. If the same delegate was added twice, the
        /// helper that was advised first is the one unadvised.
        /// </summary>
        public void remove_OnLogOut(_ISecStorageEvents_OnLogOutEventHandler _ISecStorageEvents_OnLogOutEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnLogOutDelegate != null)
                                    && wrapper.m_OnLogOutDelegate.Equals(_ISecStorageEvents_OnLogOutEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            // Only the connection point is released here; the container in
                            // m_ConnectionPointContainer stays referenced so that a later Init can
                            // look the point up again.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Both Advise and the delegate assignment run inside the lock, so a concurrent
        /// remove_OnImport cannot see the new helper until it is fully set up and listed.
        /// </summary>
        public void add_OnImport(_ISecStorageEvents_OnImportEventHandler _ISecStorageEvents_OnImportEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnImportDelegate = _ISecStorageEvents_OnImportEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// Count-of-one case: with only an OnImport handler subscribed, removing it unadvises its
        /// cookie and finds a numEventSinks of 1. It then releases the connection point and nulls
        /// both fields, and a later add_ of any kind calls Init again.
        /// </summary>
        public void remove_OnImport(_ISecStorageEvents_OnImportEventHandler _ISecStorageEvents_OnImportEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnImportDelegate != null)
                                    && wrapper.m_OnImportDelegate.Equals(_ISecStorageEvents_OnImportEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);

                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Once Init has run, later adds skip it and reuse the cached connection point, so each add
        /// costs one Advise call on the source.
        /// </summary>
        public void add_OnExport(_ISecStorageEvents_OnExportEventHandler _ISecStorageEvents_OnExportEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnExportDelegate = _ISecStorageEvents_OnExportEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// Helpers for other events are only read here, through their OnExport field, so mixed
        /// subscriptions in the list keep their entries and their order.
        /// </summary>
        public void remove_OnExport(_ISecStorageEvents_OnExportEventHandler _ISecStorageEvents_OnExportEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((this.m_aEventSinkHelpers != null))
                {
                    numEventSinks = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnExportDelegate != null)
                                    && wrapper.m_OnExportDelegate.Equals(_ISecStorageEvents_OnExportEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);

                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// List entries are stored as untyped ArrayList elements, which is why the remove_ methods
        /// cast each entry back to the helper type before reading its fields.
        /// </summary>
        public void add_OnDeleteInStorage(_ISecStorageEvents_OnDeleteInStorageEventHandler _ISecStorageEvents_OnDeleteInStorageEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnDeleteInStorageDelegate = _ISecStorageEvents_OnDeleteInStorageEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// Returns quietly when the list is null. This also covers a call made before any add_, and
        /// a second remove made after the final handler was already dropped.
        /// </summary>
        public void remove_OnDeleteInStorage(_ISecStorageEvents_OnDeleteInStorageEventHandler _ISecStorageEvents_OnDeleteInStorageEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = this.m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnDeleteInStorageDelegate != null)
                                    && wrapper.m_OnDeleteInStorageDelegate.Equals(_ISecStorageEvents_OnDeleteInStorageEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Three subscriptions, say one each for OnCreateDirectoryInStorage, OnMoveInStorage and
        /// OnCopyInStorage, give three helpers, three Advise calls and three cookies on one
        /// connection point.
        /// </summary>
        public void add_OnCreateDirectoryInStorage(_ISecStorageEvents_OnCreateDirectoryInStorageEventHandler _ISecStorageEvents_OnCreateDirectoryInStorageEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnCreateDirectoryInStorageDelegate = _ISecStorageEvents_OnCreateDirectoryInStorageEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// With those three subscribed, removing any one of them finds a numEventSinks of 3 and
        /// keeps the connection point. Only the third removal, which starts from a count of 1,
        /// releases it.
        /// </summary>
        public void remove_OnCreateDirectoryInStorage(_ISecStorageEvents_OnCreateDirectoryInStorageEventHandler _ISecStorageEvents_OnCreateDirectoryInStorageEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnCreateDirectoryInStorageDelegate != null)
                                    && wrapper.m_OnCreateDirectoryInStorageDelegate.Equals(_ISecStorageEvents_OnCreateDirectoryInStorageEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Advise receives the helper itself as the sink object, so the source calls back into that
        /// helper. The list keeps the helper referenced for as long as it is advised.
        /// </summary>
        public void add_OnMoveInStorage(_ISecStorageEvents_OnMoveInStorageEventHandler _ISecStorageEvents_OnMoveInStorageEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnMoveInStorageDelegate = _ISecStorageEvents_OnMoveInStorageEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// A removal that keeps the connection point shrinks the list by exactly one, from 4
        /// helpers to 3 for example. The other helpers and their cookies stay as they were.
        /// </summary>
        public void remove_OnMoveInStorage(_ISecStorageEvents_OnMoveInStorageEventHandler _ISecStorageEvents_OnMoveInStorageEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnMoveInStorageDelegate != null)
                                    && wrapper.m_OnMoveInStorageDelegate.Equals(_ISecStorageEvents_OnMoveInStorageEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// If the container does not expose a connection point for this interface, the first add of
        /// any kind fails in Init and leaves no helper listed.
        /// </summary>
        public void add_OnCopyInStorage(_ISecStorageEvents_OnCopyInStorageEventHandler _ISecStorageEvents_OnCopyInStorageEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnCopyInStorageDelegate = _ISecStorageEvents_OnCopyInStorageEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// The match test uses Equals on the stored delegate rather than reference identity, so a
        /// handler recreated from the same method and target still unsubscribes.
        /// </summary>
        public void remove_OnCopyInStorage(_ISecStorageEvents_OnCopyInStorageEventHandler _ISecStorageEvents_OnCopyInStorageEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnCopyInStorageDelegate != null)
                                    && wrapper.m_OnCopyInStorageDelegate.Equals(_ISecStorageEvents_OnCopyInStorageEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// On success each call leaves the list one entry longer: 0 helpers before the first
        /// add_OnRename and 1 after. Init runs only when no connection point is cached, as in that
        /// first call on a fresh provider.
        /// </summary>
        public void add_OnRename(_ISecStorageEvents_OnRenameEventHandler _ISecStorageEvents_OnRenameEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }

                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnRenameDelegate = _ISecStorageEvents_OnRenameEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// Release happens only when numEventSinks was exactly 1. A count of 0 never enters the
        /// loop, and any larger count keeps the connection point.
        /// </summary>
        public void remove_OnRename(_ISecStorageEvents_OnRenameEventHandler _ISecStorageEvents_OnRenameEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnRenameDelegate != null)
                                    && wrapper.m_OnRenameDelegate.Equals(_ISecStorageEvents_OnRenameEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// The lock is held for the whole of the Advise call into the source, so a slow Advise
        /// holds up every other add and remove on this provider.
        /// </summary>
        public void add_OnSecureDeleteFile(_ISecStorageEvents_OnSecureDeleteFileEventHandler _ISecStorageEvents_OnSecureDeleteFileEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnSecureDeleteFileDelegate = _ISecStorageEvents_OnSecureDeleteFileEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// Only the first equal OnSecureDeleteFile helper is removed. Later equal helpers from
        /// repeated adds stay advised until further calls remove them.
        /// </summary>
        public void remove_OnSecureDeleteFile(_ISecStorageEvents_OnSecureDeleteFileEventHandler _ISecStorageEvents_OnSecureDeleteFileEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnSecureDeleteFileDelegate != null)
                                    && wrapper.m_OnSecureDeleteFileDelegate.Equals(_ISecStorageEvents_OnSecureDeleteFileEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// The cookie is written onto the helper before the helper is listed, so every list entry
        /// already carries the value its remove_ will pass to Unadvise.
        /// </summary>
        public void add_OnChangePin(_ISecStorageEvents_OnChangePinEventHandler _ISecStorageEvents_OnChangePinEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnChangePinDelegate = _ISecStorageEvents_OnChangePinEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        public void remove_OnChangePin(_ISecStorageEvents_OnChangePinEventHandler _ISecStorageEvents_OnChangePinEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnChangePinDelegate != null)
                                    && wrapper.m_OnChangePinDelegate.Equals(_ISecStorageEvents_OnChangePinEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            // Breaking here keeps the loop from reading index i again after
                            // RemoveAt has moved the next helper into that slot.
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Nothing limits the number of subscriptions; each one adds a helper to the list and a
        /// registration on the source.
        /// </summary>
        public void add_OnGetItems(_ISecStorageEvents_OnGetItemsEventHandler _ISecStorageEvents_OnGetItemsEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnGetItemsDelegate = _ISecStorageEvents_OnGetItemsEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        public void remove_OnGetItems(_ISecStorageEvents_OnGetItemsEventHandler _ISecStorageEvents_OnGetItemsEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnGetItemsDelegate != null)
                                    && wrapper.m_OnGetItemsDelegate.Equals(_ISecStorageEvents_OnGetItemsEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            // This release, and the two nulling steps after it, run only on the
                            // last-helper path. Every other match leaves through the break above
                            // with the point intact.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// If the last handler of another kind was removed earlier, this subscription goes through
        /// Init again and gets a newly looked-up connection point rather than the released one.
        /// </summary>
        public void add_OnCancelOperation(_ISecStorageEvents_OnCancelOperationEventHandler _ISecStorageEvents_OnCancelOperationEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnCancelOperationDelegate = _ISecStorageEvents_OnCancelOperationEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        public void remove_OnCancelOperation(_ISecStorageEvents_OnCancelOperationEventHandler _ISecStorageEvents_OnCancelOperationEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnCancelOperationDelegate != null)
                                    && wrapper.m_OnCancelOperationDelegate.Equals(_ISecStorageEvents_OnCancelOperationEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise runs while the lock is held, so no add_ can reuse or
                            // replace m_ConnectionPoint between this call and the release below.
                            m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);
                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// For a provider with only progress handlers, the first add_OnProgressChanged runs Init,
        /// and each later one just advises another helper on the cached connection point.
        /// </summary>
        public void add_OnProgressChanged(_ISecStorageEvents_OnProgressChangedEventHandler _ISecStorageEvents_OnProgressChangedEvent)
        {
            _ISecStorageEvents_SinkHelper wrapper;
            int cookie;
            lock (this)
            {
                if ((m_ConnectionPoint == null))
                {
                    Init();
                }
                wrapper = new _ISecStorageEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(wrapper, out cookie);
                wrapper.m_dwCookie = cookie;
                wrapper.m_OnProgressChangedDelegate = _ISecStorageEvents_OnProgressChangedEvent;
                m_aEventSinkHelpers.Add(wrapper);
            }
        }

        /// <summary>
        /// The count spans all event kinds. Removing the last progress handler while, say, an
        /// OnLogin handler remains finds a numEventSinks of 2 and keeps the connection point.
        /// </summary>
        public void remove_OnProgressChanged(_ISecStorageEvents_OnProgressChangedEventHandler _ISecStorageEvents_OnProgressChangedEvent)
        {
            int numEventSinks;
            lock (this)
            {
                if ((m_aEventSinkHelpers != null))
                {
                    numEventSinks = m_aEventSinkHelpers.Count;
                    int i = 0;
                    while ((i < numEventSinks))
                    {
                        _ISecStorageEvents_SinkHelper wrapper = ((_ISecStorageEvents_SinkHelper)(m_aEventSinkHelpers[i]));
                        if (((wrapper.m_OnProgressChangedDelegate != null)
                                    && wrapper.m_OnProgressChangedDelegate.Equals(_ISecStorageEvents_OnProgressChangedEvent)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(wrapper.m_dwCookie);

                            if ((numEventSinks > 1))
                            {
                                break;
                            }
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                        i = (i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the event source as a connection point container. The cast fails at once if the
        /// object does not support that interface, and no lookup or Advise happens until the first
        /// add_.
        /// </summary>
        public _ISecStorageEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = ((IConnectionPointContainer)(container));
        }

        /// <summary>
        /// Runs this type's Finalize, then tells the garbage collector not to call the finalizer
        /// again for this instance.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
    }
}
