/*
 * Plays a staggered pop-in of this RectTransform's children, in random order. Each visible child
 * scales up from zero and slides in from the UGUI root's X position. Only children that overlap
 * the viewport get tweens, and the layout is rebuilt before sampling positions and again on
 * teardown.
 */
using System.Linq;
using DG.Tweening;
using ParkingMania2.UGUI.Extension;
using UnityEngine;
using UnityEngine.UI;

namespace ParkingMania2.UGUI.Tweens
{
    [ExecuteInEditMode]
    public class ShowCardsTween : AbstractDOSequence
    {
        [SerializeField] private RectTransform _viewportRectTransform;

        [Range(0f, 1f)]
        [SerializeField] private float _showTime = 0.2f;
        [SerializeField] private float _delay = 0.1f;


        protected override Sequence GetOrCreateTweener()
        {
            // The layout is rebuilt first so that child positions are current for the intersection
            // tests and the move targets.
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
            var items = new RectTransform[transform.childCount];

            foreach (RectTransform child in transform)
            {
                // Children are placed by sibling index, then shuffled by a random sort key.
                items[child.GetSiblingIndex()] = child;
            }

            items = items.OrderBy(x => Random.value).ToArray();

            var sequence = DOTween.Sequence().Pause();
            var index = 0;
            
            for (var i = 0; i < items.Length; i++)
            {
                var viewport = _viewportRectTransform ?? transform as RectTransform;
                var item = items[i];
                
                // Children outside the viewport are skipped and do not advance index, so the
                // delays have no gaps: three visible cards with _delay 0.1 start at 0, 0.1 and 0.2
                // s.
                var isIntersect = viewport.RectTransformIntersects(item);

                if(isIntersect == false)
                    continue;
                
                sequence
                    .Insert(index * _delay,
                        item.DOScale(0f, _showTime)
                            .From())
                    .Insert(index * _delay,
                        item.DOMoveX(UGUIRoot.Instance.transform.position.x, _showTime)
                            .From());

                index++;
            }

            sequence.fullPosition = sequence.Duration(true) * Mathf.Clamp01(_normalizedTime);
            return sequence;
        }

        protected override void DestroyTween()
        {
            base.DestroyTween();
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
        }
    }
}
