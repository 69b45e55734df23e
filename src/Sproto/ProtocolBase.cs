/*
 * Abstract base that gives each instance its own ProtocolFunctionDictionary, readable through
 * Protocol but never replaceable.
 */
namespace Sproto {
    public abstract class ProtocolBase {
        protected ProtocolBase() {
        }
        private ProtocolFunctionDictionary _Protocol = new ProtocolFunctionDictionary();
        public ProtocolFunctionDictionary Protocol {
            get {
                return _Protocol;
            }
        }
    }
}
