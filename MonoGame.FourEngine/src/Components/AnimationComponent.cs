/*
 * Drives a SpriteComponent's frame from an animation. StartAnimation takes the animation's
 * enumerator and resets it. Each OnUpdate then writes the enumerator's current frame to the
 * sprite, lets the animation use up the elapsed time, and advances. FramedAnimation steps through
 * a fixed list of frames, each with its own delay, and can loop. RuleAnimation asks a delegate for
 * the next frame, given the current one and how long it has been shown. When the enumerator runs
 * out of frames the component stops itself and raises AnimationCompleted, which a rule animation
 * never causes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace MonoGame.FourEngine.Components
{
    public class AnimationComponent : Component
    {
        private Animation _animation;
        private readonly SpriteComponent _spriteComponent;
        private IEnumerator<Point> _animationEnumerator;

        public AnimationComponent(SpriteComponent spriteComponent)
        {
            _spriteComponent = spriteComponent;
        }

        /// <summary>
        /// True from StartAnimation until StopAnimation, or until a non-looped animation completes.
        /// </summary>
        public bool IsRunning => _animation != null;

        public event EventHandler AnimationCompleted;
        
        public void StartAnimation(Animation animation)
        {
            _animation = animation;
            // Both animation kinds hand out one shared enumerator per animation object, so
            // starting the same animation again rewinds it to its first frame rather than making a
            // fresh cursor.
            _animationEnumerator = animation.GetEnumerator();
            _animationEnumerator.Reset();
        }

        public void StopAnimation()
        {
            _animation = null;
            _animationEnumerator = null;
        }

        public override void OnUpdate(UpdateEventArgs args)
        {
            base.OnUpdate(args);

            if (_animation == null || _animationEnumerator == null)
                return;
            // The frame shown on this tick was chosen on the previous tick; time is applied and
            // the cursor moved only afterwards, so a frame change becomes visible one update
            // later.
            _spriteComponent.Frame = _animationEnumerator.Current;

            _animation.Update(args);

            // A false MoveNext only comes from a non-looped FramedAnimation that has run out of
            // frames, and by then its last frame has already been shown for its delay.
            if (!_animationEnumerator.MoveNext())
            {
                StopAnimation();
                // The sender is this component and the event args are null, so handlers must not
                // read them.
                AnimationCompleted?.Invoke(this, null);
            }
        }

        public abstract class Animation : IEnumerable<Point>
        {
            public abstract IEnumerator<Point> GetEnumerator();

            public virtual void Update(UpdateEventArgs args)
            {
            }
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        /// <summary>
        /// One step of a framed animation: which sprite frame to show and how long it stays before
        /// the next one.
        /// </summary>
        public class AnimationFrame
        {
            public AnimationFrame(int x, int y, TimeSpan time)
            {
                SpriteFrame = new Point(x, y);
                Delay = time;
            }
            public AnimationFrame(int x, int y, int milliseconds)
            {
                SpriteFrame = new Point(x, y);
                Delay = TimeSpan.FromMilliseconds(milliseconds);
            }

            public Point SpriteFrame { get; }
            public TimeSpan Delay { get; }
        }

        public class FramedAnimation : Animation
        {
            private readonly FrameAnimator _enumerator;

            public FramedAnimation(IEnumerable<AnimationFrame> animationFrames, 
                bool isLooped)
            {
                IsLooped = isLooped;
                _enumerator = new FrameAnimator(animationFrames, isLooped);
            }

            public bool IsLooped { get; }

            /// <summary>
            /// Builds one frame for each value of rangeX on row y, each lasting t milliseconds; the
            /// overload below does the same down column x.
            /// </summary>
            public static FramedAnimation GenerateRange(Range rangeX, int y, int t,
                bool isLooped)
            {
                var frames = rangeX.Enumerable
                    .Select(x => new AnimationFrame(x, y, t))
                    .ToList();
                return new FramedAnimation(frames, isLooped);
            }

            public static FramedAnimation GenerateRange(int x, Range rangeY, int t,
                bool isLooped)
            {
                var frames = rangeY.Enumerable
                    .Select(y => new AnimationFrame(x, y, t))
                    .ToList();
                return new FramedAnimation(frames, isLooped);
            }

            public override void Update(UpdateEventArgs args) => _enumerator.Update(args);

            /// <summary>
            /// Returns the same FrameAnimator every time, so all callers share its position and
            /// remaining time.
            /// </summary>
            public override IEnumerator<Point> GetEnumerator() => _enumerator;

            private class FrameAnimator : IEnumerator<Point>
            {
                public FrameAnimator(IEnumerable<AnimationFrame> animationFrames, 
                    bool isLooped)
                {
                    _animationEnumerator = animationFrames.GetEnumerator();
                    _isLooped = isLooped;
                    // Reset puts the cursor on the first frame and loads that frame's delay, so
                    // Current is valid before any MoveNext.
                    Reset();
                }

                public Point Current { get; private set; }

                object IEnumerator.Current => Current;

                public void Update(UpdateEventArgs args)
                {
                    // Counts down in milliseconds; the value may go negative, which MoveNext
                    // treats as time to advance.
                    _msLeft -= args.DeltaTime.TotalMilliseconds;
                }
                public bool MoveNext()
                {
                    // Example: with 100 ms frames and 16 ms ticks the countdown reads 84, 68, and
                    // so on down to 4, then -12 on the seventh tick. The frame then advances and
                    // the countdown restarts at 100, dropping the 12 ms overshoot instead of
                    // carrying it over.
                    if (_msLeft <= 0)
                    {
                        if (!_animationEnumerator.MoveNext())
                        {
                            if (!_isLooped)
                                return false;
                            // Looping wraps to the first frame by resetting the source enumerator
                            // and stepping onto its first element.
                            _animationEnumerator.Reset();
                            _animationEnumerator.MoveNext();
                        }
                        _msLeft = _animationEnumerator.Current.Delay.TotalMilliseconds;
                    }
                    Current = _animationEnumerator.Current.SpriteFrame;
                    return true;
                }
                public void Reset()
                {
                    _animationEnumerator.Reset();
                    _animationEnumerator.MoveNext();
                    Current = _animationEnumerator.Current.SpriteFrame;
                    _msLeft = _animationEnumerator.Current.Delay.TotalMilliseconds;
                }
                public void Dispose() => _animationEnumerator.Dispose();

                private IEnumerator<AnimationFrame> _animationEnumerator;
                private double _msLeft;
                private bool _isLooped;
            }
        }

        public class RuleAnimation : Animation
        {
            private readonly RuleAnimator _enumerator;

            public override IEnumerator<Point> GetEnumerator() => _enumerator;

            public RuleAnimation(Point initialFrame, Func<Point, TimeSpan, Point?> func)
            {
                _enumerator = new RuleAnimator(initialFrame, func);
            }
            
            public override void Update(UpdateEventArgs args) => _enumerator.Update(args);

            private class RuleAnimator : IEnumerator<Point>
            {
                public RuleAnimator(Point initialFrame, Func<Point, TimeSpan, Point?> func)
                {
                    _initialFrame = initialFrame;
                    _func = func;
                    Reset();
                }

                public Point Current { get; private set; }

                object IEnumerator.Current => Current;

                public bool MoveNext()
                {
                    // The rule gets the current frame and how long it has been shown, and returns
                    // null to keep the current frame.
                    var result = _func(Current, _timePassed);
                    if (result.HasValue)
                    {
                        // Elapsed time restarts only when the frame actually changes, so a rule
                        // that returns the same frame keeps accumulating time.
                        if (Current != result.GetValueOrDefault())
                            _timePassed = new TimeSpan();
                        Current = result.Value;
                    }
                    // Always true: a rule animation runs until it is stopped and never triggers
                    // completion.
                    return true;
                }

                public void Update(UpdateEventArgs args)
                {
                    _timePassed += args.DeltaTime;
                }

                public void Reset()
                {
                    Current = _initialFrame;
                    _timePassed = new TimeSpan();
                }
                /// <summary>
                /// Dispose only rewinds to the initial frame and clears the elapsed time.
                /// </summary>
                public void Dispose() => Reset();

                private Point _initialFrame;
                private Func<Point, TimeSpan, Point?> _func;
                private TimeSpan _timePassed;
            }
        }
    }
}
