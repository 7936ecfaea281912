/// <summary>
/// Cursor over a move array that wraps around and counts full passes. UpMoveAction steps the index;
/// past the end it goes back to 0, raises currentRepeats and sets hadRepeat. Reading
/// currentMoveAction at the start index -1 throws, so UpMoveAction must come first. Clone keeps
/// neededRepeats and hadRepeat but takes a new array, index and repeat count.
/// </summary>
public class NavigatorMoveList
{
    MoveAction[] moves;
    int currentIndex;
    int currentRepeats;
    int neededRepeats;
    bool hadRepeat;
    public NavigatorMoveList(MoveAction[] moves, int startIndex, int neededRepeats, int startRepeats)
    {
        this.moves = moves;
        this.neededRepeats = neededRepeats;
        this.currentRepeats = startRepeats;
        this.currentIndex = startIndex;
        this.hadRepeat = false;
    }

    public MoveAction currentMoveAction
    {
        get
        {
            return moves[currentIndex];
        }
    }

    public MoveAction[] Moves
    {
        get
        {
            return moves;
        }
    }

    public int CurrentIndex
    {
        get
        {
            return currentIndex;
        }
    }

    public int NeededRepeats
    {
        get
        {
            return neededRepeats;
        }
    }

    public int CurrentRepeats
    {
        get
        {
            return currentRepeats;
        }
    }

    public void UpMoveAction()
    {
        if (currentIndex + 1 < moves.Length)
        {
            currentIndex++;
        }
        else
        {
            currentIndex = 0;
            currentRepeats++;
            hadRepeat = true;
        }
    }

    /// <summary>
    /// True at the final move once the repeat count has reached neededRepeats; with 3 moves and
    /// neededRepeats 1, index 2 gives false at repeats 0 and true at repeats 1.
    /// </summary>
    public bool NextLast()
    {
        if(currentIndex +1 >= moves.Length && !(currentRepeats < neededRepeats))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Checks only the end of the array, not the repeat count.
    /// </summary>
    public bool NextRepeat()
    {
        if (currentIndex + 1 >= moves.Length)
        {
            return true;
        }
        return false;
    }

    public NavigatorMoveList Clone(MoveAction[] moves, int startIndex, int startRepeat)
    {
        return new NavigatorMoveList(moves,startIndex, NeededRepeats, startRepeat) { hadRepeat = hadRepeat };
    }
}
