/*
 * Counts a serialized number of seconds down by each frame's time, showing whole seconds on this
 * object's Text; at zero it shows an open message and sets showDoor on a parent Game.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorTimer : MonoBehaviour
{

    Text m_text;

    [SerializeField]
    float m_timeUntilDoorOpen = 120;

    float timeUntilDoorOpen
	{
        get { return m_timeUntilDoorOpen; }
        set
		{
            if (value > 0)
			{
                m_timeUntilDoorOpen = value;
                // The int cast truncates, so 119.7 seconds shows as 119.
                m_text.text = "Door appears in " + (int)m_timeUntilDoorOpen;
            } else
			{
                // Once zero is reached, every later frame subtracts again and lands back here,
                // repeating the message and the showDoor assignment.
                m_timeUntilDoorOpen = 0;
                m_text.text = "Door's open!";
                GetComponentInParent<Game>().showDoor = true;
            }
        }
	} 

    // Use this for initialization
    void Start()
    {
        m_text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        timeUntilDoorOpen -= Time.deltaTime;
    }
}
