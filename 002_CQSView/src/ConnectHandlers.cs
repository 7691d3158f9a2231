using System;

namespace CQSView {
    
    
    // System.EventHandler for ethernet and usb connect
    struct ConnectHandlers {
        public EventHandler Ethernet;
        public EventHandler Usb;
    }
}
