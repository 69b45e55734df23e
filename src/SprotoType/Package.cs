/*
 * Sproto message carrying two optional integers, type and session, whose presence is tracked in
 * the base class's has_field bitmap. A setter stores the value and marks its bit, and encode
 * writes only marked fields. The buffer constructor decodes through those same setters, so every
 * field read from the wire is marked for re-encoding.
 */
namespace SprotoType {
using Sproto;
public class Package : Sproto.SprotoTypeBase {
    private const int max_field_count = 2 ;
    private long _type;
    private long _session;
    public Package() : base(max_field_count) {}
    /// <summary>
    /// The base constructor receives the buffer before decode runs in this body.
    /// </summary>
    public Package(byte[] buffer) : base(max_field_count, buffer) {
        decode();
    }

    public long type {
        get {
            return _type;
        }
        set {
            has_field.set_field(0, true);
            _type = value;
        }
    }

    public bool HasType {
        get {
            return has_field.has_field(0);
        }
    }

    public long session {
        get {
            return _session;
        }
        set {
            has_field.set_field(1, true);
            _session = value;
        }
    }

    public bool HasSession {
        get {
            return has_field.has_field(1);
        }
    }

    protected override void decode() {
        int tag = -1;
        while (-1 != (tag = deserialize.read_tag())) {

            switch(tag) {
            // Tags here equal bit indices, 0 and 1; other tags go to read_unknow_data.
            case 0: {
                    type = deserialize.read_integer();
                    break;}
            case 1: {
                    session = deserialize.read_integer();
                    break;}
            default: {
                    deserialize.read_unknow_data();
                    break;
                }
            }
        }
    }

    public override int encode (Sproto.SprotoStream stream) {
        serialize.open(stream);
        if (has_field.has_field (0)) {
            serialize.write_integer(type, 0);
        }
        if (has_field.has_field (1)) {
            serialize.write_integer(session, 1);
        }
        return serialize.close();
    }
}
}
