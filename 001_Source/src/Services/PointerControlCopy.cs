using System;
using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine.Services
{
    public class PointerControlCopy : IPointerControl
    {
        public Point Position { get; set; }
        public Point PreviousPosition { get; set; }
        public bool IsPrimaryPressed { get; set; }
        public bool WasPrimaryPressed { get; set; }
        public bool HasPrimaryClicked { get; set; }
        public bool IsSecondaryPressed { get; set; }
        public bool WasSecondaryPressed { get; set; }
        public bool HasSecondaryClicked { get; set; }
        public bool IsTouchMode { get; set; }

        public CancelableEventArgs PrimaryClickCancellable { get; set; }
        public CancelableEventArgs SecondaryClickCancellable { get; set; }

        public void Update(TimeSpan deltaTime)
        {
        }
    }
}
