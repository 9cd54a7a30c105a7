/*
 * Checks that events raised by the SecStorage COM object reach handlers subscribed either through
 * its event members or through an _ISecStorageEvents_EventProvider. Each test builds a storage,
 * subscribes, and then calls Generate. Generate clears the synchronization context and runs
 * GenerateAndInit in a per-instance temp folder. The assertions follow at once, so they rely on
 * the events arriving before GenerateAndInit returns. xUnit creates a new class instance for each
 * test, so each test gets its own folder, which Dispose removes.
 */
using System;
using System.IO;
using System.Threading;
using SecStorageComLib;
using Xunit;

namespace TorlaTor.Tests
{
    /// <summary>
    /// Events of the server reach the handlers added through SecStorage, by way of
    /// _ISecStorageEvents_EventProvider and its sink helpers.
    /// </summary>
    public class SecStorageEventsTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each instance gets its own
        /// distinct folder name under the temp path.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SecStorageEventsTests" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The Exists check skips the recursive delete when nothing ever created the folder,
            // for example when a test failed early.
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        private void Generate(SecStorage storage, int transactionId)
        {
            // Without a context the server raises its events before the call returns.
            SynchronizationContext.SetSynchronizationContext(null);
            // The transaction id is passed through unchanged so the tests can check that it comes
            // back as the event's second argument.
            storage.GenerateAndInit(Path.Combine(_dir, "storage.dat"), _dir, new byte[] { 1, 2, 3 }, transactionId);
        }

        [Fact]
        public void ServerEventReachesHandlerAddedThroughSecStorage()
        {
            SecStorage storage = new SecStorage();
            int status = -1, transaction = -1;
            // The captured locals stay at -1 unless the event fires.
            storage.OnGeneratedAndInit += (s, t) => { status = s; transaction = t; };

            Generate(storage, 7);

            // The test expects status 0 and the transaction id that was given to Generate.
            Assert.Equal(0, status);
            Assert.Equal(7, transaction);
        }

        [Fact]
        public void HandlerAddedTwiceIsCalledTwice()
        {
            SecStorage storage = new SecStorage();
            int calls = 0;
            // Keeping the delegate in one variable makes both += add the same instance, and the
            // test expects one call per subscription.
            _ISecStorageEvents_OnGeneratedAndInitEventHandler handler = (s, t) => calls++;
            storage.OnGeneratedAndInit += handler;
            storage.OnGeneratedAndInit += handler;

            Generate(storage, 1);

            Assert.Equal(2, calls);
        }

        [Fact]
        public void RemovingOneOfTwoSubscriptionsLeavesTheOther()
        {
            SecStorage storage = new SecStorage();
            int first = 0, second = 0;
            _ISecStorageEvents_OnGeneratedAndInitEventHandler firstHandler = (s, t) => first++;
            storage.OnGeneratedAndInit += firstHandler;
            storage.OnGeneratedAndInit += (s, t) => second++;

            // Removing by the stored delegate must drop only that subscription and leave the
            // anonymous second handler in place.
            storage.OnGeneratedAndInit -= firstHandler;
            Generate(storage, 1);

            Assert.Equal(0, first);
            Assert.Equal(1, second);
        }

        [Fact]
        public void DisposeUnadvisesAll()
        {
            SecStorage storage = new SecStorage();
            // The provider is built directly, rather than through the storage's event members, so
            // that Dispose can be called on it.
            var provider = new _ISecStorageEvents_EventProvider(storage);
            int calls = 0;
            provider.add_OnGeneratedAndInit((s, t) => calls++);
            provider.add_OnInit((s, t) => calls++);

            provider.Dispose();
            Generate(storage, 1);
            // Init is called as well, so the OnInit subscription is exercised after Dispose too.
            storage.Init(Path.Combine(_dir, "storage.dat"), new byte[] { 1, 2, 3 }, 2, _dir);

            Assert.Equal(0, calls);
        }
    }
}
