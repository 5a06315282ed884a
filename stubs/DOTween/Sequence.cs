// Stand-in for DOTween: a Sequence, a timeline of nested tweens, intervals and callbacks that plays as one tween.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        internal float lastTweenInsertTime;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal Sequence Add(float at, Tween tween, TweenCallback callback)
        {
            // Unlike DOTween, which skips with a warning a tween that is already nested or killed,
            // this stub adds any tween.
            if (tween != null)
            {
                DOTweenComponent.Remove(tween);
                tween.isSequenced = true;
                tween.isPlaying = true;
                lastTweenInsertTime = at;
            }

            var index = items.FindLastIndex(i => i.start <= at) + 1;
            items.Insert(index, new Item { start = at, tween = tween, callback = callback });
            var end = at + (tween != null ? tween.FullDuration : 0);
            if (end > duration) duration = end;
            return this;
        }

        internal Sequence Prepend(float interval)
        {
            foreach (var item in items) item.start += interval;
            lastTweenInsertTime = 0;
            duration += interval;
            return this;
        }

        internal override void Apply(float from, float to)
        {
            var fromTime = from < 0 ? -1 : Eased(from) * duration;
            var toTime = Eased(to) * duration;
            if (toTime >= fromTime)
            {
                foreach (var item in items.ToArray())
                {
                    if (item.start > toTime) break;
                    if (item.callback != null)
                    {
                        if (item.start > fromTime) item.callback();
                    }
                    else if (item.tween.active)
                        item.tween.Goto(toTime - item.start);
                }
            }
            else
            {
                for (var i = items.Count - 1; i >= 0; i--)
                {
                    var tween = items[i].tween;
                    if (tween != null && tween.active && tween.startupDone) tween.Goto(toTime - items[i].start);
                }
            }
        }

        internal override void ResetToStart()
        {
            for (var i = items.Count - 1; i >= 0; i--)
            {
                var tween = items[i].tween;
                if (tween == null || !tween.startupDone || tween.position < 0) continue;
                tween.ResetToStart();
                tween.position = -1;
                tween.isComplete = false;
            }
        }

        internal override void OnKilled()
        {
            foreach (var item in items)
                item.tween?.KillTween(false);
        }
    }
}
