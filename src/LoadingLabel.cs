using UnityEngine;
using System.Collections;

public class LoadingLabel : MonoBehaviour 
{
    UILabel loadingLabel;
	// Use this for initialization
    public float waitingSeconds = 1.0f;
    int pointCount = 3;
	void Start () 
    {
        loadingLabel = gameObject.GetComponent<UILabel>();
        StartCoroutine(changeLoadLebelPoints());
	}

    /// <summary>
    /// Expects the label to start with three trailing dots. It strips them, then adds one dot per
    /// interval and repeats forever. With 1 s: cleared at 1 s, dots at 2, 3 and 4 s.
    /// </summary>
    IEnumerator changeLoadLebelPoints()
    {
        yield return new WaitForSeconds(waitingSeconds);

        if (pointCount == 3)
        {
            loadingLabel.text = loadingLabel.text.Remove(loadingLabel.text.Length - 3, 3);
            pointCount = 0;
        }
        while (pointCount < 3)
        {
            pointCount++;
            yield return new WaitForSeconds(waitingSeconds);
            loadingLabel.text += '.';
        }

        // The next cycle runs as a new coroutine and this one ends, so nothing nests.
        StartCoroutine(changeLoadLebelPoints());
    }
}
