/*
 * Button handler that starts play: it starts the music, switches to the play background, enables
 * clicks and rotation, then hides itself.
 */
using UnityEngine;

public class RestartButton : MonoBehaviour
{
    // Perform actions by pressing a button
    public void Restart()
    {
        GameManager.GMInstance.bgm.clip = GameManager.GMInstance.bgSound;
        GameManager.GMInstance.bgm.Play();

        GameManager.GMInstance.ChangeBGColor(2);

        GameManager.GMInstance.isStart = true;
        gameObject.SetActive(false);
    }
}
