/*
 * Pairs a client Tree with its file name and path; the constructor creates an empty Tree, so Tree
 * starts non-null.
 */
using Domain.Client;

namespace MVVM.CustomControls
{
    public class ClientWrapper
    {
        public ClientWrapper()
        {
            Tree = new Tree();
        }
        public Tree Tree { get; set; }
        public string ClientFileName { get; set; }
        public string ClientFilePath { get; set; }
    }
}
