// Stand-in for Borland VCL.NET (no registry serves it): the unit Borland.Vcl.Classes with the
// members this project calls. TComponent is System.ComponentModel.Component, as in VCL.NET.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Borland.Vcl.Classes
{
    public delegate void TGetStrProc(string S);

    [Flags]
    public enum TComponentState { csLoading = 1 }

    public enum TOperation { opRemove }

    public class TStrings
    {
        readonly List<string> FItems = new List<string>();

        public int Count { get { return FItems.Count; } }

        /// <summary>Each line followed by a line break.</summary>
        public string Text { get { return string.Concat(FItems.ConvertAll(s => s + Environment.NewLine)); } }

        public int Add(string S) { FItems.Add(S); return FItems.Count - 1; }

        public void Clear() { FItems.Clear(); }

        public string get_Strings(int Index) { return FItems[Index]; }

        public void Assign(TStrings Source)
        {
            FItems.Clear();
            FItems.AddRange(Source.FItems);
        }

        /// <summary>A list holds nothing to release but its lines.</summary>
        public void Free() { Clear(); }
    }

    public class TStringList : TStrings { }

    /// <summary>The TComponent part that Component lacks: owner, state and free notifications.</summary>
    public static class TComponentHelper
    {
        class TState
        {
            public TComponentState ComponentState;
            public readonly Dictionary<Component, EventHandler> Watchers = new Dictionary<Component, EventHandler>();
        }

        static readonly ConditionalWeakTable<Component, TState> States = new ConditionalWeakTable<Component, TState>();

        static TState StateOf(Component Self) { return States.GetOrCreateValue(Self); }

        /// <summary>An owner that is disposed disposes what it owns.</summary>
        public static void Create(Component Self, Component AOwner)
        {
            if (AOwner != null) AOwner.Disposed += (sender, e) => Borland.Delphi.System.TObjectHelper.Free(Self);
        }

        public static TComponentState get_ComponentState(Component Self) { return StateOf(Self).ComponentState; }

        internal static void SetLoading(Component Self) { StateOf(Self).ComponentState |= TComponentState.csLoading; }

        public static void Loaded(Component Self) { StateOf(Self).ComponentState &= ~TComponentState.csLoading; }

        /// <summary>Nothing to do here: this stand-in keeps no list of owned components to update.</summary>
        public static void Notification(Component Self, Component AComponent, TOperation Operation) { }

        /// <summary>When Self is disposed, AComponent's own Notification(Self, opRemove) runs.</summary>
        public static void FreeNotification(this Component Self, Component AComponent)
        {
            if (StateOf(Self).Watchers.ContainsKey(AComponent)) return;
            EventHandler handler = (sender, e) => AComponent.GetType()
                .GetMethod("Notification", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(AComponent, new object[] { Self, TOperation.opRemove });
            StateOf(Self).Watchers[AComponent] = handler;
            Self.Disposed += handler;
        }

        public static void RemoveFreeNotification(this Component Self, Component AComponent)
        {
            EventHandler handler;
            if (!StateOf(Self).Watchers.TryGetValue(AComponent, out handler)) return;
            StateOf(Self).Watchers.Remove(AComponent);
            Self.Disposed -= handler;
        }
    }

    public class Unit
    {
        /// <summary>The palette: each page with the component classes registered on it.</summary>
        public static readonly Dictionary<string, List<Type>> Palette = new Dictionary<string, List<Type>>();

        public static void RegisterComponents(string Page, Type[] ComponentClasses)
        {
            if (!Palette.ContainsKey(Page)) Palette[Page] = new List<Type>();
            Palette[Page].AddRange(ComponentClasses);
        }
    }
}
