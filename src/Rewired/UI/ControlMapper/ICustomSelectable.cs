using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Rewired.UI.ControlMapper {

  public interface ICustomSelectable : ICancelHandler {

    /// <summary>
    /// Gets/sets the disabled versions of the Highlighted properties.
    /// </summary>
    Sprite disabledHighlightedSprite { get; set; }

    /// <summary>
    /// Gets/sets the disabled versions of the Highlighted properties.
    /// </summary>

    Color disabledHighlightedColor { get; set; }


    /// <summary>
    /// Gets/sets the disabled versions of the Highlighted properties.
    /// </summary>

    string disabledHighlightedTrigger { get; set; }

    /// <summary>
    /// Gets/sets whether this Selectable should explicitly override upward navigation. Only used if navigation.mode is Explicit.
    /// </summary>

    bool autoNavUp { get; set; }

    /// <summary>
    /// Gets/sets whether this Selectable should explicitly override downward navigation. Only used if navigation.mode is Explicit.
    /// </summary>

    bool autoNavDown { get; set; }

    /// <summary>
    /// Gets/sets whether this Selectable should explicitly override left navigation. Only used if navigation.mode is Explicit.
    /// </summary>
    bool autoNavLeft { get; set; }

    /// <summary>
    /// Gets/sets whether this Selectable should explicitly override right navigation. Only used if navigation.mode is Explicit.
    /// </summary>
    bool autoNavRight { get; set; }

    /// <summary>
    /// Event triggered when cancel is pressed while this GameObject is selected.
    /// </summary>
    event UnityAction CancelEvent;
  }

}
