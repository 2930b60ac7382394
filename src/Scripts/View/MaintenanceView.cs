using UnityEngine;
using UnityEngine.UI;

namespace Percent.View {
    /// <summary>
    /// 画面の向き
    /// </summary>
    enum ScreenOrientation {
        /// <summary>
        /// Inside Percent.View, this enum's name hides UnityEngine.ScreenOrientation brought in by
        /// the using directive.
        /// </summary>
        VERTICAL,   // 縦向き
        HORIZONTAL, // 横向き
    }
}
