using UnityEngine;

/// <summary>
/// Answers the menu's messages on the UI root: the button sound and the candy and revive-egg labels.
/// </summary>
public class MenuButtonEvent : MonoBehaviour
{
    private GameData gameData;

    public UILabel candyNumLabel;
    public UILabel eggNumLabel;
    public AudioClip buttonClip;

    private void Awake()
    {
        gameData = GameObject.FindWithTag("GamDatMan").GetComponent<GameData>();
    }

    private void ButtonSoundPlay()
    {
        audio.PlayOneShot(buttonClip);
    }

    private void CandyAndEggNumUIlableDisplay()
    {
        candyNumLabel.text = gameData.candyNumber.ToString();
        eggNumLabel.text = gameData.easterEggsNumber.ToString();
    }

    private void CandyAndEggNumUIlableenable(bool isenable)
    {
        candyNumLabel.enabled = isenable;
        eggNumLabel.enabled = isenable;
    }
}
