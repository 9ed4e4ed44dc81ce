using System.Collections.Generic;
using UnityEngine;

public class ChessPiece : MonoBehaviour
{
    public List<Vector3> movementsPositions;
    public int currentMove;
    public float speed;
    public bool move;
    public bool horsePiece;

    // Update is called once per frame
    void Update()
    {

        //If the pawn is trying to move it will start to move otherwise it doesn't move
        if(move && !horsePiece)
        {
            transform.position = Vector3.MoveTowards(transform.position, movementsPositions[currentMove], speed * Time.deltaTime);
            // Vector3 equality is approximate, and MoveTowards lands exactly on the target once
            // within one step, so this check ends the move reliably.
            if(transform.position == movementsPositions[currentMove])
            {
                move = false;
            }
        }
    }

    /// <summary>
    /// Sets the route step to head for and starts moving; moveNum must index movementsPositions.
    /// </summary>
    public void NextMove(int moveNum)
    {
        currentMove = moveNum;
        move = true;
    }
}
