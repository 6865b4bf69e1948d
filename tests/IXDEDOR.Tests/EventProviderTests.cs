/*
 * Tests the event provider that IXDEDOR builds for _ITaskServiceEvents_Event, using a managed
 * FakePoint that acts as both the connection point container and the connection point. Each test
 * creates a provider around a fresh FakePoint and subscribes handlers that log into m_seen. It
 * then checks what the fake recorded: lookups, advised sinks by cookie, and unadvised cookies. The
 * fake hands out cookies 1, 2, 3 in Advise order, so cookie numbers in the assertions map directly
 * to the order of the add calls. xUnit creates a new class instance for each test, so m_seen and
 * the fake start empty every time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using IXDEDOR;
using Xunit;

namespace IXDEDOR.Tests
{
    public class EventProviderTests
    {
        // 受管的连接点容器：记录 FindConnectionPoint、Advise、Unadvise 的调用
        class FakePoint : IConnectionPointContainer, IConnectionPoint
        {
            /// <summary>
            /// Counts every lookup, including the ones made to throw, so a retry after a failure
            /// shows up as a second call.
            /// </summary>
            public int FindCalls;
            /// <summary>
            /// Number of upcoming lookups that should throw instead of returning this object.
            /// </summary>
            public int FailFinds;
            public Guid LastIid;
            /// <summary>
            /// Keyed by cookie; Unadvise removes the entry, so this holds only the sinks that are
            /// still advised.
            /// </summary>
            public Dictionary<int, object> Sinks = new Dictionary<int, object>();
            /// <summary>
            /// Cookies in the order Unadvise received them; entries stay here after the sink is
            /// dropped from Sinks.
            /// </summary>
            public List<int> Unadvised = new List<int>();
            /// <summary>
            /// Cookies start at 1 and are never reused, even after Unadvise.
            /// </summary>
            int m_nextCookie = 1;

            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                FindCalls++;
                LastIid = riid;
                // The post-decrement means FailFinds = 1 fails only the first call: 1 > 0 throws
                // and leaves 0, then 0 > 0 is false and the lookup succeeds.
                if (FailFinds-- > 0) throw new COMException("no connection point", unchecked((int)0x80040200));
                ppCP = this;
            }
            public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = m_nextCookie++; Sinks.Add(pdwCookie, pUnkSink); }
            public void Unadvise(int dwCookie) { Unadvised.Add(dwCookie); Sinks.Remove(dwCookie); }
            /// <summary>
            /// The provider is not expected to reach these; if it does, NotImplementedException
            /// fails the test.
            /// </summary>
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The provider type is looked up by name through reflection and built with the container
        /// as its one constructor argument; if that name changes, GetType returns null and
        /// CreateInstance throws.
        /// </summary>
        static _ITaskServiceEvents_Event NewProvider(FakePoint cpc)
        {
            Type t = typeof(_ITaskServiceEvents_Event).Assembly.GetType("IXDEDOR._ITaskServiceEvents_EventProvider");
            return (_ITaskServiceEvents_Event)Activator.CreateInstance(t, cpc);
        }

        List<string> m_seen = new List<string>();
        /// <summary>
        /// Each handler logs a tag naming its event, so the assertions can tell which event reached
        /// which handler; OnProgress ignores the value it is given.
        /// </summary>
        void OnFinish(string id, IXDEDOR.IAsyncResult r) { m_seen.Add("finish " + id); }
        void OnStatus(string id, string status) { m_seen.Add("status " + id + " " + status); }
        void OnProgress(string id, double p) { m_seen.Add("progress " + id); }

        [Fact]
        public void EachAddAdvisesItsOwnSinkAndRemoveUnadvisesOnlyTheFirstMatchingOne()
        {
            FakePoint cp = new FakePoint();
            _ITaskServiceEvents_Event events = NewProvider(cp);
            // Building the provider must not look up the connection point; the lookup waits for
            // the first add.
            Assert.Equal(0, cp.FindCalls);

            events.add_OnTaskFinish(OnFinish);
            events.add_OnNewStatus(OnStatus);
            events.add_OnNewStatus(OnStatus);

            // Three adds make one lookup, so the connection point found by the first add is reused
            // by the others.
            Assert.Equal(1, cp.FindCalls);
            Assert.Equal(new Guid("460029E1-EC35-4B1A-8943-A4AF6BDFA0BB"), cp.LastIid);
            // Each add advises its own sink, even when the same handler is added twice: cookie 1
            // carries OnTaskFinish, and cookies 2 and 3 carry OnNewStatus.
            Assert.Equal(new[] { 1, 2, 3 }, cp.Sinks.Keys);

            events.remove_OnNewProgress(OnProgress);   // 从未加过：不动
            events.remove_OnTaskFinish((id, r) => { }); // 别的委托：不动
            Assert.Empty(cp.Unadvised);

            // Two OnStatus sinks are advised, under cookies 2 and 3; one remove unadvises only the
            // earlier one, cookie 2, and leaves 3 in place.
            events.remove_OnNewStatus(OnStatus);
            Assert.Equal(new[] { 2 }, cp.Unadvised);

            // 余下的接收器仍把事件交给各自的处理程序，只交给自己那一个事件
            foreach (_ITaskServiceEvents sink in cp.Sinks.Values)
            {
                // Every remaining sink gets both calls, but the cookie 1 sink passes on only
                // OnTaskFinish and the cookie 3 sink only OnNewStatus, so exactly two entries are
                // logged.
                sink.OnTaskFinish("T1", null);
                sink.OnNewStatus("T1", "running");
            }
            Assert.Equal(new[] { "finish T1", "status T1 running" }, m_seen);
        }

        [Fact]
        public void DisposeUnadvisesEverySinkAndReleasesTheConnectionPoint()
        {
            FakePoint cp = new FakePoint();
            _ITaskServiceEvents_Event events = NewProvider(cp);
            events.add_OnTaskFinish(OnFinish);
            events.add_OnNewProgress(OnProgress);

            // 释放连接点的 Marshal.ReleaseComObject 只收 COM 对象，受管的替身在此抛出 ArgumentException
            Assert.Throws<ArgumentException>(() => ((IDisposable)events).Dispose());
            // Unadvise runs for each cookie before the release throws, so cookies 1 and 2 are both
            // recorded, in the order they were advised.
            Assert.Equal(new[] { 1, 2 }, cp.Unadvised);
        }

        [Fact]
        public void FailedConnectionPointLookupIsRetriedByTheNextAddAndRemoveBeforeThatDoesNothing()
        {
            FakePoint cp = new FakePoint();
            // Only the first lookup throws a COMException; later lookups succeed.
            cp.FailFinds = 1;
            _ITaskServiceEvents_Event events = NewProvider(cp);

            // The failed lookup surfaces to the caller of add, and no sink is advised.
            Assert.Throws<COMException>(() => events.add_OnNewProgress(OnProgress));
            // A remove after the failed add neither throws nor unadvises anything, because no
            // connection was made.
            events.remove_OnNewProgress(OnProgress);
            Assert.Empty(cp.Unadvised);

            events.add_OnNewProgress(OnProgress);
            // The second add looks up the connection point again instead of keeping the failure.
            // Its sink gets cookie 1, because the failed add never reached Advise.
            Assert.Equal(2, cp.FindCalls);
            Assert.Equal(new[] { 1 }, cp.Sinks.Keys);
        }
    }
}
