/*
 * Declares one setting-form class per USB model. Each one passes its USBParameters unchanged to
 * Base, and Base hands them to Sheet with p.DeviceNameSetAvailable and true. No class adds a
 * member, so what a form offers comes from Base and from the flags in the parameters, not from the
 * class chosen. The same names are declared again under Forms.Summary.USB for the summary forms.
 */
using LanroVel.Models;

namespace LanroVel.Forms.Setting.USB
{
    // The setting form of each model: the Base shows what the model's parameters offer.
    public class GSP8A : Base { public GSP8A(USBParameters p) : base(p) { } }
    /// <summary>
    /// Nothing checks that the parameters passed in were read from the model the class names. A
    /// form built from another model's USBParameters shows those parameters.
    /// </summary>
    public class LOGET8BLE : Base { public LOGET8BLE(USBParameters p) : base(p) { } }
    public class LogET1 : Base { public LogET1(USBParameters p) : base(p) { } }
    public class LogEt1BIO : Base { public LogEt1BIO(USBParameters p) : base(p) { } }
    public class LogEt1TH : Base { public LogEt1TH(USBParameters p) : base(p) { } }
    public class LogEt6 : Base { public LogEt6(USBParameters p) : base(p) { } }
    public class LogEt8F : Base { public LogEt8F(USBParameters p) : base(p) { } }
    public class LogEt8PTE : Base { public LogEt8PTE(USBParameters p) : base(p) { } }
    public class LogEt8S : Base { public LogEt8S(USBParameters p) : base(p) { } }
    public class LogEt8T : Base { public LogEt8T(USBParameters p) : base(p) { } }
    public class LogEt8TE : Base { public LogEt8TE(USBParameters p) : base(p) { } }
    public class LogEt8TH : Base { public LogEt8TH(USBParameters p) : base(p) { } }
    public class LogEt8THE : Base { public LogEt8THE(USBParameters p) : base(p) { } }
    public class LogEt8UTE : Base { public LogEt8UTE(USBParameters p) : base(p) { } }
    public class Msl51 : Base { public Msl51(USBParameters p) : base(p) { } }
    public class Msl51H : Base { public Msl51H(USBParameters p) : base(p) { } }
    public class Rc11p : Base { public Rc11p(USBParameters p) : base(p) { } }
    /// <summary>
    /// The constructors take USBParameters, so a serial logger's COMParameters cannot be passed to
    /// any of these forms.
    /// </summary>
    public class Rc18 : Base { public Rc18(USBParameters p) : base(p) { } }
    public class Rc19 : Base { public Rc19(USBParameters p) : base(p) { } }
    public class Rc21 : Base { public Rc21(USBParameters p) : base(p) { } }
    public class Rc51 : Base { public Rc51(USBParameters p) : base(p) { } }
    public class Rc51H : Base { public Rc51H(USBParameters p) : base(p) { } }
    public class Rc55 : Base { public Rc55(USBParameters p) : base(p) { } }
    public class Rc5p : Base { public Rc5p(USBParameters p) : base(p) { } }
    public class TemLog20 : Base { public TemLog20(USBParameters p) : base(p) { } }
    public class TemLog20H : Base { public TemLog20H(USBParameters p) : base(p) { } }
    /// <summary>
    /// These classes differ only in name. A rule for one model would have to go into that class's
    /// body, which is empty now.
    /// </summary>
    public class Tlog100 : Base { public Tlog100(USBParameters p) : base(p) { } }
    public class Tlog100E : Base { public Tlog100E(USBParameters p) : base(p) { } }
    public class Tlog100EC : Base { public Tlog100EC(USBParameters p) : base(p) { } }
    public class Tlog100EH : Base { public Tlog100EH(USBParameters p) : base(p) { } }
    public class Tlog100EL : Base { public Tlog100EL(USBParameters p) : base(p) { } }
    public class Tlog100H : Base { public Tlog100H(USBParameters p) : base(p) { } }
    public class TlogB100 : Base { public TlogB100(USBParameters p) : base(p) { } }
    public class TlogB100E : Base { public TlogB100E(USBParameters p) : base(p) { } }
    public class TlogB100EH : Base { public TlogB100EH(USBParameters p) : base(p) { } }
    public class TlogB100H : Base { public TlogB100H(USBParameters p) : base(p) { } }
}
