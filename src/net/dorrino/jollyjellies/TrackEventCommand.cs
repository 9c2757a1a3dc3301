/*
 * A synchronous command that sends one named app event, with the value fixed at construction, to
 * TrackingService when executed.
 */
using Framework.Service;
using net.dorrino.scenehandler;

namespace net.dorrino.jollyjellies {
    
	public class TrackEventCommand : ASyncCommand {
		private readonly string _name;
		private readonly object _value;

		public TrackEventCommand(string name, object value) {
			_name = name;
			_value = value;
		}

		public override void Execute() {
			TrackingService.Get.TrackAppEvent(_name, _value);
		}
	}
}
