-- Stand-in for PostgreSQL 18's built-in uuidv7(), for servers before version 18.
-- Returns a real version-7 UUID: 48 bits of Unix time in milliseconds, the
-- version and variant bits, and random bits for the rest (RFC 9562).
CREATE OR REPLACE FUNCTION uuidv7() RETURNS uuid
LANGUAGE sql VOLATILE AS $$
    SELECT encode(
        set_bit(set_bit(
            overlay(uuid_send(gen_random_uuid())
                    PLACING substring(int8send((extract(epoch FROM clock_timestamp()) * 1000)::bigint) FROM 3)
                    FROM 1 FOR 6),
            52, 1), 53, 1),
        'hex')::uuid;
$$;
