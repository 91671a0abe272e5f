using System;
using Keiwando.BigInteger;
using UnityEngine;

namespace MergeAirCraft
{
    /// <summary>
    /// One board slot. Only content is saved; the open timer and the display flags live for the
    /// session.
    /// </summary>
    [Serializable]
    public class Grid
    {
        [SerializeField]
        private Content content;

        /// <summary>
        /// Seconds a package has waited; at SaveData.AutoOpenInterval it opens into an aircraft.
        /// </summary>
        private float openTimer;

        /// <summary>
        /// Set while a drop or merge animation plays; the seat shows nothing and the timer waits.
        /// </summary>
        public bool HideContent { get; set; }

        /// <summary>
        /// The seat plays the open animation once for the aircraft that appears here.
        /// </summary>
        public bool ShowOpenAnima { get; set; }

        public Grid(Content _content)
        {
            content = _content;
        }

        public bool IsEmpty => content == null || content.type == ContentType.Empty;

        public int ContentLevel => content == null ? 0 : content.level;

        public ContentType M_ContentType => content == null ? ContentType.Empty : content.type;

        public Content GetContent()
        {
            return content;
        }

        public void SetContent(Content _content, float _openTimer = 0)
        {
            content = _content;
            openTimer = _openTimer;
        }

        /// <summary>
        /// Only timed packages open by themselves; the ad box and red envelopes wait for a tap.
        /// </summary>
        public void AutoOpen(float _t)
        {
            if (HideContent || (M_ContentType != ContentType.Package && M_ContentType != ContentType.StorePackage))
            {
                return;
            }

            openTimer += _t;
            if (openTimer >= SaveData.AutoOpenInterval)
            {
                ShowOpenAnima = true;
                DailyDrop.Instance.ManullyOpenPackage(GridManager.Instance.Grids.IndexOf(this));
                GridManager.Instance.CallGridChange();
            }
        }

        /// <summary>
        /// Base coins per second of the aircraft here; other content earns nothing.
        /// </summary>
        public BigInteger CurEarn()
        {
            if (M_ContentType != ContentType.AirCraft)
            {
                return new BigInteger(0);
            }
            return AirCraftSet.instance.GetInfo(ContentLevel).Earn();
        }

        /// <summary>
        /// Coins per second of this aircraft with the buffers applied the same way as UpdateEarn.
        /// </summary>
        public BigInteger PerCraftActualEarnUI()
        {
            BigInteger earn = CurEarn();
            BufferManager mgr = BufferManager.Instance;
            float earnBuffer = mgr.GetBuffer(BufferType.Persistent).value + mgr.GetBuffer(BufferType.DoubleTimes).value;
            earn += BigInteger.MultiplierBigIntByFloat(earn, earnBuffer);
            earn += BigInteger.MultiplierBigIntByFloat(earn, mgr.GetBuffer(BufferType.Accelerate).value);
            return earn;
        }
    }
}
