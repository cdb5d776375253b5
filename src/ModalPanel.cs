/*
 * Fills and shows a one-off dialog. NewChoice sets the question, the icon and both buttons, and
 * each shown button, when clicked, runs the caller's action and then hides modalPanelObject.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a question with an optional icon and one or two buttons; a button runs its action and closes the panel.
/// </summary>
public class ModalPanel : MonoBehaviour
{
    public Text question;
    public Image iconImage;
    public Button button1;
    public Button button2;
    public Text button1Text;
    public Text button2Text;
    public GameObject modalPanelObject;

    private static ModalPanel modalPanel;

    /// <summary>
    /// Caches the first ModalPanel found in the scene and returns null if there is none. A
    /// destroyed cached panel tests false, so it is searched for again.
    /// </summary>
    public static ModalPanel Instance()
    {
        if (!modalPanel)
            modalPanel = FindObjectOfType<ModalPanel>();
        return modalPanel;
    }

    public void NewChoice(ModalPanelDetails details)
    {
        modalPanelObject.SetActive(true);
        question.text = details.question;
        iconImage.sprite = details.iconImage;
        iconImage.gameObject.SetActive(details.iconImage != null);
        SetButton(button1, button1Text, details.button1Details);
        SetButton(button2, button2Text, details.button2Details);
    }

    void SetButton(Button button, Text title, EventButtonDetails details)
    {
        // Clearing first keeps the previous choice's actions from firing again. A null details
        // hides this button.
        button.onClick.RemoveAllListeners();
        button.gameObject.SetActive(details != null);
        if (details == null)
            return;
        title.text = details.buttonTitle;
        button.onClick.AddListener(details.action);
        button.onClick.AddListener(ClosePanel);
    }

    void ClosePanel()
    {
        modalPanelObject.SetActive(false);
    }
}
