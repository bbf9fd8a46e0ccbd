using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component adds no behaviour here.
/// </summary>
public class flame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
		
    }

    // Update is called once per frame
    void Update()
    {
		
    }
}
