using System.Collections.Generic;
using UnityEngine;

namespace ParkingMania2.UGUI.Widgets
{
    /// <summary>
    /// Sets the Animator's parameters and remembers them. An Animator forgets its parameters when
    /// its object is disabled or rebound, so the saved bools and integers are sent again on enable
    /// and after Rebind. A trigger set while the Animator is inactive is kept until it can be
    /// delivered (or is reset).
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimatorStateSaver : MonoBehaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> _integers = new Dictionary<string, int>();
        private readonly HashSet<string> _pendingTriggers = new HashSet<string>();
        private Animator _animator;

        public Animator Animator
        {
            get
            {
                if (_animator == null)
                {
                    _animator = GetComponent<Animator>();
                }
                return _animator;
            }
        }

        private bool IsAnimatorActive
        {
            get { return Animator != null && Animator.isActiveAndEnabled; }
        }

        private void OnEnable()
        {
            ApplyParameters();
        }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
            if (IsAnimatorActive)
            {
                Animator.SetBool(name, value);
            }
        }

        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) ? value : Animator.GetBool(name);
        }

        public void SetInteger(string name, int value)
        {
            _integers[name] = value;
            if (IsAnimatorActive)
            {
                Animator.SetInteger(name, value);
            }
        }

        public void SetTrigger(string name)
        {
            if (IsAnimatorActive)
            {
                Animator.SetTrigger(name);
            }
            else
            {
                _pendingTriggers.Add(name);
            }
        }

        public void ResetTrigger(string name)
        {
            _pendingTriggers.Remove(name);
            if (Animator != null)
            {
                Animator.ResetTrigger(name);
            }
        }

        /// <summary>
        /// Rebinds the Animator (after its bound objects changed) and sends the saved values again.
        /// </summary>
        public void Rebind()
        {
            Animator.Rebind();
            ApplyParameters();
        }

        /// <summary>
        /// Evaluates the Animator at once, so parameters just set take effect this frame.
        /// </summary>
        public void UpdateAnimator()
        {
            if (IsAnimatorActive)
            {
                Animator.Update(0f);
            }
        }

        private void ApplyParameters()
        {
            if (!IsAnimatorActive)
            {
                return;
            }

            foreach (var pair in _bools)
            {
                Animator.SetBool(pair.Key, pair.Value);
            }
            foreach (var pair in _integers)
            {
                Animator.SetInteger(pair.Key, pair.Value);
            }
            foreach (var trigger in _pendingTriggers)
            {
                Animator.SetTrigger(trigger);
            }
            _pendingTriggers.Clear();
        }
    }
}
