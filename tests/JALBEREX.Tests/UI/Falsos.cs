/*
 * Test doubles for the UI tests. Falso is a DispatchProxy for any interface that records each call
 * and asks an optional Responder, given the MethodInfo and arguments, for the answer. EstadoGlobal
 * snapshots the process-wide services, profile, navigation, reader and Forms application when a
 * test class is built, and puts them back on Dispose. Servicos is the dependency container the
 * view models read, filled by type with Com.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using JALBEREX.Common;

namespace JALBEREX.Tests.UI
{
    /// <summary>
    /// A stand-in for any interface: records the calls, and answers from Responder or with an empty value (a completed
    /// Task, default(T)).
    /// </summary>
    public class Falso : DispatchProxy
    {
        public List<(string Nome, object[] Args)> Chamadas { get; } = new List<(string, object[])>();
        /// <summary>
        /// Receives the MethodInfo, so a property read can be matched by its getter name, e.g.
        /// get_Usuario, and a generic method by its type arguments.
        /// </summary>
        public Func<MethodInfo, object[], object> Responder { get; set; }

        public static T Criar<T>(Func<MethodInfo, object[], object> responder = null) where T : class
        {
            var falso = DispatchProxy.Create<T, Falso>();
            ((Falso)(object)falso).Responder = responder;
            return falso;
        }

        /// <summary>
        /// Casts a proxy made by Criar back to reach its Chamadas; any other object throws
        /// InvalidCastException.
        /// </summary>
        public static Falso De(object falso) => (Falso)falso;

        protected override object Invoke(MethodInfo metodo, object[] args)
        {
            Chamadas.Add((metodo.Name, args));
            var resposta = Responder?.Invoke(metodo, args);
            var tipo = metodo.ReturnType;
            // Only the exact Task type; a Task<T> falls to the next branch.
            if (tipo == typeof(Task))
                return resposta as Task ?? Task.CompletedTask;
            if (tipo.IsGenericType && tipo.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var tipoResultado = tipo.GetGenericArguments()[0];
                // For Task<T> the Responder returns the result value itself, not a task; null
                // becomes default(T).
                var valor = resposta ?? (tipoResultado.IsValueType ? Activator.CreateInstance(tipoResultado) : null);
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(tipoResultado).Invoke(null, new[] { valor });
            }
            return resposta ?? (tipo.IsValueType && tipo != typeof(void) ? Activator.CreateInstance(tipo) : null);
        }
    }

    /// <summary>
    /// Keeps the process-wide state the UI tests replace and puts it back, so the tests that start the whole app
    /// (Droid) find theirs.
    /// </summary>
    public abstract class EstadoGlobal : IDisposable
    {
        /// <summary>
        /// Field initializers run before any derived constructor body, so these hold the values
        /// from before the test's own setup.
        /// </summary>
        readonly IDependencyService servicos = DependencyContainer.DependencyService;
        readonly IPerfilService perfil = JALBEREXContext.Perfil;
        readonly INavigationService navegacao = JALBEREXContext.Navigation;
        readonly IConfiguracaoLeitor leitor = JALBEREXContext.ConfiguracaoLeitor;
        readonly Xamarin.Forms.Application aplicacao = Xamarin.Forms.Application.Current;

        public virtual void Dispose()
        {
            DependencyContainer.DependencyService = servicos;
            JALBEREXContext.Perfil = perfil;
            JALBEREXContext.Navigation = navegacao;
            JALBEREXContext.ConfiguracaoLeitor = leitor;
            Xamarin.Forms.Application.Current = aplicacao;
            // The view model services are cleared to null, not restored.
            BaseViewModel.NavigationService = null;
            BaseViewModel.DialogService = null;
            BaseViewModel.AudioService = null;
        }
    }

    /// <summary>
    /// The container the view models take their services from, holding the given instances.
    /// </summary>
    public class Servicos : IDependencyService
    {
        readonly Dictionary<Type, object> instancias = new Dictionary<Type, object>();

        public Servicos Com<T>(T instancia) where T : class
        {
            // Keyed by the static type T, so Com(remoto) with an interface-typed variable stores
            // it under that interface.
            instancias[typeof(T)] = instancia;
            return this;
        }

        public T Get<T>() where T : class => instancias.TryGetValue(typeof(T), out var i) ? (T)i : null;
        /// <summary>
        /// Matches the instance's runtime type full name, not the key it was stored under.
        /// </summary>
        public object Get(string typeName) => instancias.Values.FirstOrDefault(i => i.GetType().FullName == typeName);
        public void Register<T, TImpl>(InstanceType instanceType = InstanceType.NewInstance) where T : class where TImpl : class, T { }
    }
}
