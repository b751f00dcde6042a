/*
 * Test doubles for the service tests. Fake<T> builds a DispatchProxy implementing T that records
 * every call and answers by method name. FakeUnitOfWork writes its transaction steps into the same
 * list a fake's Log points to, so one list shows the order of business calls and Begin, Commit and
 * Rollback. FakeDependencyService hands out instances by exact type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using JALBEREX.Common;

namespace JALBEREX.Tests.Services
{
    /// <summary>
    /// Hand-written fake of any interface: records each call and answers from Setup by method name;
    /// an unset Task method completes with its default result.
    /// </summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        public readonly List<(string Name, object[] Args)> Calls = new List<(string, object[])>();
        readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();
        /// <summary>
        /// Shared with FakeUnitOfWork and other fakes so their entries interleave in call order;
        /// null means no logging.
        /// </summary>
        public List<string> Log;

        public static Fake<T> Create(List<string> log = null)
        {
            // The proxy is a generated subclass of Fake<T> that also implements T, so the same
            // object is cast to both.
            var proxy = DispatchProxy.Create<T, Fake<T>>();
            var fake = (Fake<T>)(object)proxy;
            fake.Log = log;
            return fake;
        }

        public T Object => (T)(object)this;

        /// <summary>
        /// Keyed by name only, so overloads share one answer and a second Setup for a name replaces
        /// the first.
        /// </summary>
        public Fake<T> Setup(string name, Func<object[], object> answer) { answers[name] = answer; return this; }

        /// <summary>
        /// Arguments of the latest call with that name; throws if it was never called.
        /// </summary>
        public object[] Args(string name) => Calls.Last(c => c.Name == name).Args;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Calls.Add((method.Name, args));
            Log?.Add(method.Name);
            object result = answers.TryGetValue(method.Name, out var answer) ? answer(args) : null;
            var type = method.ReturnType;
            // Task<T> derives from Task, so both kinds skip this branch; other returns use the
            // answer or, for a value type, its default.
            if (!typeof(Task).IsAssignableFrom(type))
                return result ?? (type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null);
            // A returned Task, such as a faulted one, is passed through as it is, so the caller's
            // await sees its failure.
            if (result is Task) return result;
            if (!type.IsGenericType) return Task.CompletedTask;
            var inner = type.GetGenericArguments()[0];
            result ??= inner.IsValueType ? Activator.CreateInstance(inner) : null;
            // Wraps the value in a completed Task<inner>; for example, an unset Task<DateTime>
            // method yields default(DateTime).
            return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(inner).Invoke(null, new[] { result });
        }
    }

    /// <summary>
    /// Unit of work that only writes the transaction steps into the shared log.
    /// </summary>
    public class FakeUnitOfWork : IUnitOfWork
    {
        public readonly List<string> Log;
        public FakeUnitOfWork(List<string> log) => Log = log;
        public void BeginTransaction() => Log.Add("Begin");
        public void Commit() => Log.Add("Commit");
        public void Rollback() => Log.Add("Rollback");
        public void SetRemoteConnection(int cdEmpresa, int cdFilial) { }
        public void Dispose() { }
    }

    /// <summary>
    /// Dependency service over a dictionary of instances.
    /// </summary>
    public class FakeDependencyService : IDependencyService
    {
        public readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();
        public readonly List<(Type, Type)> Registered = new List<(Type, Type)>();
        public object Get(string typeName) => null;
        /// <summary>
        /// Only records the pair; Get&lt;TI&gt; never consults it.
        /// </summary>
        public void Register<TI, TImpl>(InstanceType instanceType = InstanceType.NewInstance) where TI : class where TImpl : class, TI => Registered.Add((typeof(TI), typeof(TImpl)));
        /// <summary>
        /// Looks up exactly typeof(TI), so an instance stored under a concrete class is not found
        /// through its interface.
        /// </summary>
        public TI Get<TI>() where TI : class => Instances.TryGetValue(typeof(TI), out var o) ? (TI)o : null;
    }
}
