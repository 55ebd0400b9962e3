/*
 * Recognises a two-finger drag as either a rotation or a pinch-zoom and applies it to a tank
 * controller. FingerprintRing keeps a fixed-size circular history of samples for one finger, first
 * filled with copies of the opening sample. On the first two-finger frame,
 * GestureController.Update creates one ring per finger track id. On later frames it appends a
 * sample to each ring, and when both rings have wrapped it chooses Rotating, Zooming or None.
 * While rotating or zooming, a moving-average test on the rings filters out small jitter before
 * the tank is scaled or turned.
 */
using System.Collections;
using System.Collections.Generic;
using BattleTanks.Controllers;
using UnityEngine;

namespace Gesture
{
    /// <summary>
    /// Circular buffer of finger samples. _newest is the slot last written, and _oldest is always
    /// the slot right after it (modulo _size), so every slot holds a sample at all times.
    /// </summary>
    class FingerprintRing : IEnumerable
    {
        private Fingerprint[] _data;
        private int _size;
        private int _oldest;
        private int _newest;

        /// <summary>
        /// Sum of DeltaTime over every sample in the ring, kept current by Add, so the time the
        /// ring spans never needs recounting.
        /// </summary>
        private float _ringElapsedTime;
        private Vector2 _initialFingerPosition;

        public FingerprintRing(int size, Fingerprint initial)
        {
            // A size below 1 is clamped to 1, which keeps the modulo arithmetic from dividing by
            // zero.
            if (size < 1)
            {
                size = 1;
            }

            _newest = 0;
            // With size 10, the ring starts with newest at 0 and oldest at 1, the slot that the
            // next Add overwrites; with size 1 both are 0.
            _oldest = 1 % size;
            _size = size;

            _initialFingerPosition = initial.Position;

            _data = new Fingerprint[size];
            for (int i = 0; i < size; i++)
            {
                _data[i] = initial;
            }

            // Every slot starts as a copy of the initial sample, so the elapsed time begins at
            // size times its DeltaTime.
            _ringElapsedTime = size * initial.DeltaTime;
        }

        public bool Looped
        {
            get
            {
                // True only while the newest sample sits in the last slot. With size 10 that
                // happens after 9 Adds, then again every 10 Adds after that.
                return _newest == _size - 1;
            }
        }

        /// <summary>
        /// Averages the most recent `samples` entries, newest included, and tests whether the
        /// newest position lies away from that average. The result is compared as a squared
        /// distance, so a threshold of 4 means more than 2 pixels. Example: size 10, oldest 1,
        /// samples 3 gives start 8, so the indices read are 8, 9 and 0, where 0 is the newest.
        /// </summary>
        public bool BeyondMoveThreshold(int samples, float pixelThreshold)
        {
            if (samples < 1) { samples = 1; }
            if (samples > _size) { samples = _size; }

            Vector2 avgPosition = Vector2.zero;

            int start = _oldest + (_size - samples);
            for (int i = 0; i < samples; i++)
            {
                avgPosition += _data[(start + i) % _size].Position;
            }

            avgPosition /= samples;

            return (_data[_newest].Position - avgPosition).sqrMagnitude > pixelThreshold;
        }

        public Vector2 RingDistance()
        {
            return _data[_newest].Position - _data[_oldest].Position;
        }

        /// <summary>
        /// Unsigned angle in degrees, from Vector2.Angle, between the line joining the two fingers
        /// now and that line at the oldest samples, divided by this ring's elapsed time. The result
        /// is in degrees per second.
        /// </summary>
        public float RingAngularVelocity(FingerprintRing other)
        {
            return Vector2.Angle(_data[_newest].Position - other.Newest().Position, _data[_oldest].Position - other.Oldest().Position) / _ringElapsedTime;
        }

        public void Add(Fingerprint fingerprint)
        {
            int next = (_newest + 1) % _size;
            // The slot about to be overwritten is always the oldest, so its DeltaTime leaves the
            // running sum as the new one enters.
            _ringElapsedTime += fingerprint.DeltaTime - _data[next].DeltaTime;

            _data[next] = fingerprint;
            _newest = next;
            _oldest = (_oldest + 1) % _size;
        }

        public Fingerprint Oldest()
        {
            return _data[_oldest];
        }

        public Fingerprint Newest()
        {
            return _data[_newest];
        }

        public IEnumerator GetEnumerator()
        {
            return new FingerprintRingEnumerator(_data, _oldest, _size);
        }
    }

    /// <summary>
    /// Walks a ring's array from the oldest slot to the newest, wrapping around. It reads the same
    /// array the ring writes to, with the oldest index fixed when the enumerator is created.
    /// </summary>
    class FingerprintRingEnumerator : IEnumerator
    {
        private Fingerprint[] _data;
        private int _current;
        private int _oldest;
        private int _size;
        private int _iterations;

        public FingerprintRingEnumerator(Fingerprint[] data, int oldest, int size)
        {
            _data = data;
            _oldest = oldest;
            _size = size;

            // Starts one slot before the oldest, so the first MoveNext lands on it. Example: size
            // 10, oldest 3 starts at 2, and the first MoveNext moves to 3.
            _current = (oldest + size - 1) % size;
            _iterations = 0;
        }

        object IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public Fingerprint Current
        {
            get
            {
                return _data[_current];
            }
        }

        public bool MoveNext()
        {
            _current = (_current + 1) % _size;
            // Returns true for exactly _size calls, then false.
            return (_iterations++) < _size;
        }

        public void Reset()
        {
            _current = (_oldest + _size - 1) % _size;
            _iterations = 0;
        }
    }
}

namespace Gesture
{
    public class GestureController
    {
        /// <summary>
        /// One ring per finger, keyed by TrackId; rings are replaced whenever a new gesture starts.
        /// </summary>
        private Dictionary<int, FingerprintRing> _fingerprints;

        /// <summary>
        /// Compared against a squared pixel distance in FingerprintRing.BeyondMoveThreshold.
        /// </summary>
        public float _pixelThreshold = 4f;
        private GestureState _currentGesture = GestureState.None;

        /// <summary>
        /// Change in local scale per second of zooming; it is multiplied by Time.deltaTime, so the
        /// rate does not depend on finger speed.
        /// </summary>
        private float _zoomingSpeed = 0.2f;

        /// <summary>
        /// Amount per second passed to RotateBy, scaled by Time.deltaTime; only the direction comes
        /// from the fingers.
        /// </summary>
        private float _rotationSpeed = 30f * Mathf.PI;

        public GestureController()
        {
            _fingerprints = new Dictionary<int, FingerprintRing>(2);
        }

        ~GestureController()
        {
            _fingerprints.Clear();
            _fingerprints = null;
        }

        public void Update(TouchDrag touchDrag, Snapshot.SnapshotTankController tankController, float angleThreshold)
        {
            if (tankController && touchDrag.IsDragging && touchDrag.Fingers.Count == 2)
            {
                TouchDrag.Finger finger0 = touchDrag.Fingers[0];
                TouchDrag.Finger finger1 = touchDrag.Fingers[1];

                bool eitherFingerBeyondMoveThreshold = false;
                bool bothFingersBeyondMoveThreshold = false;

                // Samples are added before the switch, so the Identifying check below already sees
                // this frame.
                if (_currentGesture != GestureState.None)
                {
                    _fingerprints[finger0.TrackId].Add(new Fingerprint() { Position = finger0.LastPosition, Delta = finger0.InputDelta, DeltaTime = finger0.DeltaTime, IPS = 1f/finger0.DeltaTime });
                    _fingerprints[finger1.TrackId].Add(new Fingerprint() { Position = finger1.LastPosition, Delta = finger1.InputDelta, DeltaTime = finger1.DeltaTime, IPS = 1f/finger1.DeltaTime });

                    // The sample count follows finger0's frame rate. Example: 60 frames per second
                    // gives (60 - 10) / 10 = 5 samples, and 30 gives 2. Low rates round to 0 or
                    // below, which BeyondMoveThreshold clamps to 1.
                    float referenceFrameRate = _fingerprints[finger0.TrackId].Newest().IPS - 10f;
                    int samples = Mathf.RoundToInt(referenceFrameRate/10f);

                    // A finger only counts as moving if its touch phase is Moved this frame as
                    // well as being past the averaged threshold.
                    bool beyondThreshold0 = _fingerprints[finger0.TrackId].BeyondMoveThreshold(samples, _pixelThreshold) && finger0.Phase == TouchPhase.Moved;
                    bool beyondThreshold1 = _fingerprints[finger1.TrackId].BeyondMoveThreshold(samples, _pixelThreshold) && finger1.Phase == TouchPhase.Moved;

                    eitherFingerBeyondMoveThreshold = beyondThreshold0 || beyondThreshold1;
                    bothFingersBeyondMoveThreshold = beyondThreshold0 && beyondThreshold1;
                }
                    
                switch (_currentGesture)
                {
                    case GestureState.None:
                        // Both rings hold 10 samples. Identifying makes its first decision once 9
                        // more frames have been added and both rings report Looped.
                        _fingerprints[finger0.TrackId] = new FingerprintRing(10, new Fingerprint() { Position = finger0.LastPosition, Delta = finger0.InputDelta, DeltaTime = finger0.DeltaTime, IPS = 1f / finger0.DeltaTime });
                        _fingerprints[finger1.TrackId] = new FingerprintRing(10, new Fingerprint() { Position = finger1.LastPosition, Delta = finger1.InputDelta, DeltaTime = finger1.DeltaTime, IPS = 1f / finger1.DeltaTime });

                        _currentGesture = GestureState.Identifying;
                        break;

                    case GestureState.Identifying:
                        {
                            FingerprintRing ring0 = _fingerprints[finger0.TrackId];
                            FingerprintRing ring1 = _fingerprints[finger1.TrackId];

                            // Until both rings wrap, the state stays Identifying and keeps
                            // collecting samples.
                            if (ring0.Looped && ring1.Looped)
                            {
                                Vector2 posDistance = ring0.RingDistance();
                                Vector2 negDistance = ring1.RingDistance();

                                // Check rotation first, since we can have some zooming in the middle of the circle.
                                float rotationAngularVelocity = ring1.RingAngularVelocity(ring0);

                                // Cosine of the angle between the two fingers' net movements
                                // across the ring. Below -0.6 (an angle wider than about 127
                                // degrees) the fingers are moving apart or together, which is
                                // treated as a pinch.
                                float dot = Vector2.Dot(posDistance.normalized, negDistance.normalized);

                                if (rotationAngularVelocity > angleThreshold)
                                {
                                    _currentGesture = GestureState.Rotating;
                                }
                                else if (dot < -0.6f)
                                {
                                    _currentGesture = GestureState.Zooming;
                                }
                                else
                                {
                                    // Falling back to None makes the next frame rebuild both rings
                                    // and start identifying again.
                                    _currentGesture = GestureState.None;
                                }
                            }

                            break;
                        }

                    case GestureState.Zooming:
                        if (bothFingersBeyondMoveThreshold)
                        {
                            // Motion of finger1 relative to finger0, projected onto the line from
                            // finger0 to finger1. A positive dot means the fingers are spreading,
                            // which enlarges the tank; zero or negative shrinks it.
                            Vector2 deltaDifference = finger1.InputDelta - finger0.InputDelta;
                            Vector2 fingersDir = finger1.LastPosition - finger0.LastPosition;

                            float dot = Vector2.Dot(deltaDifference, fingersDir);

                            // The new scale comes from the current x scale plus or minus one fixed
                            // step. Example: at 60 frames per second the step is about 0.0167 *
                            // 0.2 = 0.0033 per frame.
                            float zoomFactor = tankController.transform.localScale.x + ((dot > 0) ? 1 : -1) * Time.deltaTime * _zoomingSpeed;

                            tankController.SetLocalScale(zoomFactor);
                        }
                        break;

                    case GestureState.Rotating:
                        if (eitherFingerBeyondMoveThreshold)
                        {
                            #region Find out rotation and zoom changes

                            Vector2 midPoint = 0.5f * (finger0.LastPosition + finger1.LastPosition);

                            // The z part of each cross product is the signed turn of a finger's
                            // motion around the midpoint, positive for counterclockwise in screen
                            // coordinates. Adding both fingers' values gives the combined
                            // direction.
                            Vector3 rotationAxis = Vector3.Cross(finger0.LastPosition - midPoint, finger0.InputDelta) +
                                                   Vector3.Cross(finger1.LastPosition - midPoint, finger1.InputDelta);

                            // The z value is negated, so clockwise finger motion on screen gives a
                            // positive rotation step.
                            float rotationFactor = Mathf.Sign(-rotationAxis.z) * Time.deltaTime * _rotationSpeed;

                            tankController.RotateBy(rotationFactor);

                            #endregion
                        }
                        break;
                }
            }
            else
            {
                // Any frame without a tank or without exactly two dragging fingers ends the
                // gesture.
                _currentGesture = GestureState.None;
            }
        }
    }
}
