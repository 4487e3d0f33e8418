using System;
using GetSpecialFolder;

/// <summary>
/// Does the host's part for the 特殊フォルダ plug-in: asks it for the folder named by each
/// argument, and prints the path or the script-level error.
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        特殊フォルダ folders = new 特殊フォルダ();
        foreach (string name in args)
        {
            try
            {
                Console.WriteLine(folders.パス取得(name));
            }
            catch (Produire.ProduireException e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
