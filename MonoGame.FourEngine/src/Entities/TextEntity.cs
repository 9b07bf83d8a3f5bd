/*
 * Base for text entities. The constructor creates one text component from the derived
 * FontDefinition and makes it visible, and Position, Text, Color and size forward to it.
 * Visibility adds the component to Components or removes it. Entries in Transformations are
 * attached to the component's BeforeDraw, so each can change text, position or color for a single
 * draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

using MonoGame.FourEngine.Collections;
using MonoGame.FourEngine.Components;
using MonoGame.FourEngine.Resources;

namespace MonoGame.FourEngine.Entities
{
    public abstract class TextEntity : Entity
    {
        private bool _visibility;

        public TextEntity()
        {
            // CreateComponent and the FontDefinition property run from this base constructor,
            // before the derived constructor body.
            CreateComponent();
            // Visible from the start; the component is already in Components, so the setter adds
            // nothing.
            Visibility = true;
            Transformations = new SimpleObservableCollection<TextDrawHandler>(
                OnTransformationAdd, OnTransformationRemove);
        }

        public TextComponent Component { get; protected set; }

        public bool Visibility
        {
            get { return _visibility; }
            set
            {
                _visibility = value;
                OnVisibilityChanged(value);
            }
        }

        /// <summary>
        /// The forwarding properties keep working while hidden, because the Component field
        /// survives removal from Components.
        /// </summary>
        public Point Position
        {
            get { return Component.Position; }
            set { Component.Position = value; }
        }

        public string Text
        {
            get { return Component.Text; }
            set { Component.Text = value; }
        }

        public Color Color
        {
            get { return Component.Color; }
            set { Component.Color = value; }
        }

        /// <summary>
        /// Measured from the font's rendering of the current text on each read.
        /// </summary>
        public int Width => Component.Width;
        public int Height => Component.Height;

        public ICollection<TextDrawHandler> Transformations { get; private set; }

        protected abstract FontDefinition FontDefinition { get; }

        protected virtual void CreateComponent()
        {
            Components.Add(Component = new TextComponent(FontDefinition));
        }

        public virtual void OnPrimaryClick(ClickedEventArgs args)
        {
        }

        public virtual void OnSecondaryClick(ClickedEventArgs args)
        {
        }

        private void OnTransformationAdd(TextDrawHandler handler)
        {
            // Handlers edit a per-draw copy of position, text and color, so the component's own
            // properties stay unchanged.
            Component.BeforeDraw += handler;
        }

        private void OnTransformationRemove(TextDrawHandler handler)
        {
            Component.BeforeDraw -= handler;
        }

        protected virtual void OnVisibilityChanged(bool value)
        {
            if (value)
            {
                // The Contains checks make repeated true or false assignments leave the collection
                // unchanged.
                if (!Components.Contains(Component))
                    Components.Add(Component);
            }
            else
            {
                if (Components.Contains(Component))
                    Components.Remove(Component);
            }
        }

        public override void Dispose()
        {
            base.Dispose();

            Transformations.Clear();
        }
    }
}
