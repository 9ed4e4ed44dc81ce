/*
 * Makes a group of flesh objects breathe. The increase flag flips every timeAnim seconds through
 * InvokeRepeating, and each frame the x and y scale of every object grows or shrinks by speed per
 * second, leaving z alone. With useRobots on, the two robot objects drift diagonally in their own
 * local space at speedRobot, then back again.
 */
using System.Collections.Generic;
using UnityEngine;

public class FleshOpenClose : MonoBehaviour
{
    public List<GameObject> fleshObjs;
    public float speed;
    public bool increase;
    public float timeAnim;

    public GameObject RobotLeft;
    public float speedRobot;
    public GameObject robotRight;
    public bool useRobots;

    // Start is called before the first frame update
    void Start()
    {
        // The first flip comes after timeAnim seconds and then repeats every timeAnim seconds.
        // With speed 0.2 and timeAnim 1, each object gains 0.2 in x and y over one second, then
        // loses it over the next.
        InvokeRepeating("ChangeSize", timeAnim, timeAnim);

    }

    // Update is called once per frame
    void Update()
    {
        if (increase)
        {
            foreach (GameObject flesh in fleshObjs)
            {
                flesh.transform.localScale = flesh.transform.localScale + new Vector3(speed * Time.deltaTime, speed * Time.deltaTime, 0f);
            }

            if(useRobots)
            {
                RobotLeft.transform.Translate(speedRobot* Time.deltaTime, speedRobot * Time.deltaTime, 0f);
                robotRight.transform.Translate(speedRobot * Time.deltaTime, speedRobot * Time.deltaTime, 0f);
            }
        }

        if (!increase)
        {
            foreach (GameObject flesh in fleshObjs)
            {
                flesh.transform.localScale = flesh.transform.localScale - new Vector3(speed * Time.deltaTime, speed * Time.deltaTime,0f);
            }

            if (useRobots)
            {
                RobotLeft.transform.Translate(-speedRobot * Time.deltaTime, -speedRobot * Time.deltaTime, 0f);
                robotRight.transform.Translate(-speedRobot * Time.deltaTime, -speedRobot * Time.deltaTime, 0f);
            }
        }
    }

    void ChangeSize()
    {
        increase = !increase;
    }

}
