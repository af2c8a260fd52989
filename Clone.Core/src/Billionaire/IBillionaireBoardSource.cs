/*
 * Supplies the boards for the main, free-spin and respin draws of the Billionaire game.
 */
namespace Clone.Core.Billionaire
{
    public interface IBillionaireBoardSource
    {
        BillionaireMainDraw NextMain();

        int[] NextFree();

        /// <summary>
        /// Takes the respin step, a position and a size for each draw.
        /// </summary>
        BillionaireRespinDraw NextRespin(int step, int pos, int size);
    }
}
