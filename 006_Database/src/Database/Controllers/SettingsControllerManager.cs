/*
 * Bundles the person, setting and meter controllers, which are built without arguments, unlike
 * ClientControllerManager, which gives each of its controllers a shared data context.
 */
using Database.Controllers.Settings;

namespace Database.Controllers
{
    public class SettingsControllerManager
    {
        public SettingsControllerManager()
        {
            PersonControllers = new PersonControllers();
            SettingControllers = new SettingControllers();
            MeterControllers = new MeterControllers();
        }

        public PersonControllers PersonControllers { get; set; }

        public SettingControllers SettingControllers { get; set; }

        public MeterControllers MeterControllers { get; set; }
    }
}
