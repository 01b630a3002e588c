-- Target tables of StandaloneMigrator: the tenants and tenant users it copies out of
-- OfferRunner, keyed by their OfferRunner ids.
CREATE TABLE IF NOT EXISTS tenants
(
    tenant_id integer NOT NULL PRIMARY KEY,
    display_name text NOT NULL,
    api_key text NOT NULL,
    is_active boolean NOT NULL,
    revision_date_time_utc timestamp without time zone NOT NULL
);

CREATE TABLE IF NOT EXISTS tenant_users
(
    user_id integer NOT NULL PRIMARY KEY,
    tenant_id integer NOT NULL REFERENCES tenants (tenant_id),
    email_address text NOT NULL,
    password text NULL,
    display_name text NOT NULL,
    first_name text NOT NULL,
    last_name text NOT NULL,
    phone_number text NULL,
    is_active boolean NOT NULL,
    revision_date_time_utc timestamp without time zone NOT NULL
);
