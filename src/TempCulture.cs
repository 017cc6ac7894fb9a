/*
 * Switches the current culture and UI culture for a scope and puts the earlier ones back on
 * Dispose, so callers wrap it in a using block.
 */
using System;
using System.Globalization;

namespace QuaraNo.Common
{
    public class TempCulture : IDisposable
    {
        private CultureInfo _current;
        private CultureInfo _currentUI;

        /// <summary>
        /// Only records the current cultures; nothing changes until SetCulture is called.
        /// </summary>
        public TempCulture()
        {
            _current = CultureInfo.CurrentCulture;
            _currentUI = CultureInfo.CurrentUICulture;
        }

        public TempCulture(CultureInfo ci)
        {
            _current = CultureInfo.CurrentCulture;
            _currentUI = CultureInfo.CurrentUICulture;

            SetCulture(ci);
        }

        public void SetCulture(string culture)
        {
            // Null, empty or whitespace names leave the culture unchanged rather than throwing.
            if (!string.IsNullOrWhiteSpace(culture))
            {
                var ci = new CultureInfo(culture);
                SetCulture(ci);
            }
        }

        public void SetCulture(CultureInfo ci)
        {
            CultureInfo.CurrentCulture = ci;
            CultureInfo.CurrentUICulture = ci;
        }

        public void Dispose()
        {
            if (_current != null)
            {
                CultureInfo.CurrentCulture = _current;
            }

            if (_currentUI != null)
            {
                CultureInfo.CurrentUICulture = _currentUI;
            }
        }
    }
}
