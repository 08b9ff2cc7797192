/*
 * Gives the program one place to reach a controller for each client table. The constructor builds
 * all seven controllers from the single ClientDataContext it receives, so every controller works
 * through that same context object. The properties have public setters, so a caller can replace
 * one controller later without affecting the others.
 */
using Database.Contexts;
using Database.Controllers.Client;

namespace Database.Controllers
{
    //Zastosujemy to wystąpienie w programie zamiast powielania tworzenia obiektu kontrolerów różnych tabel
    public class ClientControllerManager
    {
        /// <summary>
        /// The context is passed on to each controller as given, with no check here, so all seven
        /// share whatever object the caller supplies.
        /// </summary>
        public ClientControllerManager(ClientDataContext clientDataContext)
        {
            TreeControllers = new TreeControllers(clientDataContext);
            TreeDetailsControllers = new TreeDetailsControllers(clientDataContext);
            TestControllers = new TestControllers(clientDataContext);
            ValueControllers = new ValueControllers(clientDataContext);
            ValueDetailsControllers = new ValueDetailsControllers(clientDataContext);
            TestExtensionsControllers = new TestExtensionsControllers(clientDataContext);
            ConfigControllers = new ConfigControllers(clientDataContext);
        }

        public TreeControllers TreeControllers { get; set; }

        public TreeDetailsControllers TreeDetailsControllers { get; set; }

        public TestControllers TestControllers { get; set; }

        public TestExtensionsControllers TestExtensionsControllers { get; set; }

        public ValueControllers ValueControllers { get; set; }

        public ValueDetailsControllers ValueDetailsControllers { get; set; }
        public ConfigControllers ConfigControllers { get; set; }
    }
}
