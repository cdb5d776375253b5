using UnityEngine;

public class HangarModalController : MonoBehaviour
{
    public Sprite icon;
    public Transform spawnPoint;
    public GameObject thingToSpawn;
    public DisplayManager displayManager;

    ModalPanel modalPanel;

    void Awake()
    {
        modalPanel = ModalPanel.Instance();
    }

    public void Equip()
    {

    }

    public void TestC()
    {
        ModalPanelDetails details = new ModalPanelDetails();

        details.question = "This is an announcement!";

        details.button1Details = new EventButtonDetails();
        details.button1Details.buttonTitle = "Yes!";
        details.button1Details.action = TestYesFunction;
        details.button2Details = new EventButtonDetails();
        details.button2Details.buttonTitle = "No!";
        details.button2Details.action = TestNoFunction;

        modalPanel.NewChoice(details);
    }

    public void TestCI()
    {
        ModalPanelDetails details = new ModalPanelDetails();

        details.question = "This is an announcement!!";
        details.iconImage = icon;

        details.button1Details = new EventButtonDetails();
        details.button1Details.buttonTitle = "Gotcha!";
        details.button1Details.action = TestCancelFunction;

        modalPanel.NewChoice(details);
    }

    private void TestYesFunction()
    {
        displayManager.DisplayMessage("Heck, yeah!");
    }

    private void TestNoFunction()
    {
        displayManager.DisplayMessage("No way, Jose!");
    }

    private void TestCancelFunction()
    {
        displayManager.DisplayMessage("I give up!");
    }
}
