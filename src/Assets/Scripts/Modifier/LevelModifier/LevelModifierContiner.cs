/*
 * Runs a list of modifiers in sequence, one per GetLinks call: the nth call delegates to the nth
 * content entry and recolors every returned link with the next ColorMaster color. StartUp and
 * CleanUp rewind to the first entry, and SoftReset only forwards.
 */
using UnityEngine;



public class LevelModifierContiner : BaseLevelModifier
{

    [SerializeField]
    protected BaseLevelModifier[] content;
    protected int index;

    public override void StartUp()
    {
        index = 0; 
        for (int i = 0; i < content.Length; i++)
        {
            content[i].StartUp();
        }

        base.StartUp();
    }

    public override void GetLinks(string comand, out EdgeModifierLink[] edgeModifierLinks, out NodeModifierLink[] nodeModifierLinks)
    {
        EdgeModifierLink[] contentEdgeModifierLinks;
        NodeModifierLink[] contentNodeModifierLinks;
       
        // Example: after StartUp the first call uses content[0] with palette entry 0, the second
        // uses content[1] with entry 1.
        content[index].GetLinks(comand, out contentEdgeModifierLinks, out contentNodeModifierLinks);
        Color color = ColorMaster.GetColor();

        if (contentEdgeModifierLinks != null)
        {
            foreach (EdgeModifierLink edgeModifierLink in contentEdgeModifierLinks)
            {
                edgeModifierLink.color = color;
            }
        }

        if (contentNodeModifierLinks != null)
        {
            foreach (NodeModifierLink nodeModifierLink in contentNodeModifierLinks)
            {
                nodeModifierLink.color = color;
            }
        }

        edgeModifierLinks = contentEdgeModifierLinks;
        nodeModifierLinks = contentNodeModifierLinks;


        // Advanced after the lookup, so index equals the number of commands handled.
        index++;
    }

    public override void CleanUp()
    {
		index = 0;
        foreach (BaseLevelModifier cont in content)
        {
            cont.CleanUp();
        }

    }

    public override void SoftReset()
    {
        foreach (BaseLevelModifier cont in content)
        {
            cont.SoftReset();
        }
    }
}
