/*
 * A click posts a celebrate story for a random path from map/1 to map/98.
 */
using UnityEngine;

public class UIFacebookPostCelebrateStoryButton : MonoBehaviour
{
    public void OnClick ()
    {
        CalriRio.GameFacebookManager.PostCelebrateStory ("map/" + UnityEngine.Random.Range (1, 99), false, true);
    }
}
